/*
 * Pairs a progress id with its optional text.
 */
namespace COPOSWeb.Repository.DTO
{
    public class InitiativeProgressDTO
    {
        public int ProgressId { get; set; }
        public string? ProgressText { get; set; }
    }
}

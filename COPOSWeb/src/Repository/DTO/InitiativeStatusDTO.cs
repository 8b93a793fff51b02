/*
 * Pairs a status id with its optional text.
 */
namespace COPOSWeb.Repository.DTO
{
    public class InitiativeStatusDTO
    {
        public int StatusId { get; set; }
        public string? StatusText { get; set; }
    }
}

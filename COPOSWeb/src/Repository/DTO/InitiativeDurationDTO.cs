/*
 * Pairs an optional duration id with its text.
 */
namespace COPOSWeb.Repository.DTO
{
    public class InitiativeDurationDTO
    {
        public int? DurationId { get; set; }
        public string? DurationText { get; set; }
    }
}

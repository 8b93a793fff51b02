/*
 * Carries one strategy: id, full and short text, type, optional domain, and an Other flag with its
 * own text.
 */
namespace COPOSWeb.Repository.DTO
{
    public class InitiativeStrategyDTO
    {
        public int StrategyId { get; set; }
        public string? StrategyText { get; set; }
        public string ShortText { get; set; }
        public int StrategyTypeId { get; set; }
        public bool IsOtherStrategy { get; set; }
        public string? OtherText { get; set; }
        public int? DomainId { get; set; }
    }
}

/*
 * Holds one initiative strategy type: its id, full and short text, and an optional domain id.
 */
namespace COPOSWeb.Repository.DTO;

public class InitiativeStrategyTypeDTO
{
    public int StrategyTypeId { get; set; }
    public string StrategyTypeText { get; set; }
    public string ShortText { get; set; }
    public int? DomainId { get; set; }
}

/*
 * Saves a contract number for an agency's production plan.
 */
namespace COPOSWeb.Repository.DTO;

public class SaveWapContractNumberDTO
{
    public int ProductionPlanId { get; set; }
    public int AgencyId { get; set; }
    public string ContractNumber { get; set; }
}

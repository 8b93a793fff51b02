/*
 * Names the production plan whose Wap budget is saved.
 */
namespace COPOSWeb.Repository.DTO;

public class SaveWapBudgetDTO
{
    public int ProductionPlanId { get; set; }
}

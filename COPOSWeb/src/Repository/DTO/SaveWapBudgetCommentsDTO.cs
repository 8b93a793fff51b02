/*
 * Saves comments for the Wap budget of one production plan.
 */
namespace COPOSWeb.Repository.DTO
{
    public class SaveWapBudgetCommentsDTO
    {
        public int ProductionPlanId { get; set; }
        public string Comments { get; set; }
    }
}

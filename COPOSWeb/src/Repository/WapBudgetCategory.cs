/*
 * Ordered category of budget items within one production plan. Name defaults to an empty string
 * and WapBudgetItems to an empty list, so neither starts out null.
 */
namespace COPOSWeb.Repository;

public class WapBudgetCategory
{
    public int Id { get; set; }
    public int ProductionPlanId { get; set; }
    public string Name { get; set; } = "";
    public int WapBudgetCategoryType { get; set; }
    public int Order { get; set; }

    public virtual ProductionPlan ProductionPlan { get; set; }
    public virtual ICollection<WapBudgetItem> WapBudgetItems { get; set; } = new List<WapBudgetItem>();
}

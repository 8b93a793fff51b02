/*
 * Ordered budget column within one production plan, with an optional type and nullable flags for
 * IncludeInTotals, ShowFullBudgetTotal and AcpuRequiredIfDataPresent.
 */
namespace COPOSWeb.Repository;

public class WapBudgetColumn
{
    public int Id { get; set; }
    public int ProductionPlanId { get; set; }
    public string Name { get; set; } = "";
    public int? WapBudgetColumnType { get; set; }
    public int Order { get; set; }
    public bool? IncludeInTotals { get; set; }
    public bool? ShowFullBudgetTotal { get; set; }
    public bool? AcpuRequiredIfDataPresent { get; set; }

    public virtual ProductionPlan ProductionPlan { get; set; }
    /// <summary>
    /// WapBudgetAnswers has no initializer, unlike WapBudgetItemDisabledColumns, so it stays null
    /// until something assigns it.
    /// </summary>
    public virtual ICollection<WapBudgetAnswer> WapBudgetAnswers { get; set; }
    public virtual ICollection<WapBudgetItemDisabledColumn> WapBudgetItemDisabledColumns { get; set; } = new List<WapBudgetItemDisabledColumn>();
}

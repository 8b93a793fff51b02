/*
 * One stored budget cell value. It is placed by item and column and scoped to a production plan, a
 * discretionary request, a work plan allocation and an agency, along with the editing user and a
 * timestamp. Every key is nullable.
 */
namespace COPOSWeb.Repository;

public class WapBudgetAnswer
{
    public int Id { get; set; }

    public int? WapBudgetItemId { get; set; }

    public int? WapBudgetColumnId { get; set; }

    public int? ProductionPlanId { get; set; }

    public int? DiscretionaryRequestId { get; set; }

    public int? AgencyId { get; set; }

    public int? UserId { get; set; }

    public DateTime? Timestamp { get; set; }

    public string? OtherText { get; set; }

    public int? OtherIndex { get; set; }

    /// <summary>
    /// Answer and CurrentBudgetAllocationAnswer sit side by side, so one row holds both its own
    /// value and the value for the current budget allocation.
    /// </summary>
    public int? Answer { get; set; }

    public int? CurrentBudgetAllocationAnswer { get; set; }
    public int? WorkPlanAllocationId { get; set; }

    public virtual Agency? Agency { get; set; }

    public virtual User? User { get; set; }

    public virtual ProductionPlan? ProductionPlan { get; set; }

    public virtual WapBudgetColumn? WapBudgetColumn { get; set; }

    public virtual WapBudgetItem? WapBudgetItem { get; set; }
}

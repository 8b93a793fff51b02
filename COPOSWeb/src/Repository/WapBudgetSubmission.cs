/*
 * Submission record for one agency's budget under a production plan and a work plan allocation. It
 * holds the status, completeness, comments, timestamps, the submitting user and an optional
 * processor.
 */
namespace COPOSWeb.Repository;

public class WapBudgetSubmission
{
    public int Id { get; set; }

    public int ProductionPlanId { get; set; }

    public int WorkPlanAllocationId { get; set; }

    public int AgencyId { get; set; }
    /// <summary>
    /// Enum WorkPlanStatus
    /// </summary>
    public int Status { get; set; }

    public int UserId { get; set; }

    public bool BudgetComplete { get; set; }

    public DateTime LastSaved { get; set; }

    public DateTime DateCreated { get; set; }

    /// <summary>
    /// DateSubmitted and ProcessorId are nullable, while LastSaved and DateCreated always hold a
    /// value.
    /// </summary>
    public DateTime? DateSubmitted { get; set; }

    public string? BudgetComments { get; set; }

    public int? ProcessorId { get; set; }

    public virtual ProductionPlan ProductionPlan { get; set; }
    public virtual WorkPlanAllocation WorkPlanAllocation { get; set; }
    public virtual User User { get; set; }
    public virtual User? ProcessorUser { get; set; }
    public virtual Agency Agency { get; set; }
}

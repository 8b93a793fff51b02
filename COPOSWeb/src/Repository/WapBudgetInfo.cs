/*
 * Per-agency header data for a production plan's budget: the funding release and revision numbers
 * and dates, the average cost per unit, and optional links to a work plan allocation or a
 * discretionary request.
 */
namespace COPOSWeb.Repository;

public class WapBudgetInfo
{
    public int Id { get; set; }
    public int ProductionPlanId { get; set; }
    public int AgencyId { get; set; }
    public string? FundingReleaseNumber { get; set; }
    public DateTime? FundingReleaseDate { get; set; }
    public string? RevisionNumber { get; set; }
    public DateTime? RevisionDate { get; set; }
    public int? AverageCostPerUnit { get; set; }
    public int? WorkPlanAllocationId { get; set; }
    public int? DiscretionaryRequestId { get; set; }

    public virtual ProductionPlan ProductionPlan { get; set; }
    public virtual Agency Agency { get; set; }
}

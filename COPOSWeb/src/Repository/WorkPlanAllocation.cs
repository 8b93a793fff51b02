/*
 * Funding allocation under a report, with a title, a total amount, a due date, an optional
 * production plan and release-to-agencies state, plus its per-agency amounts and budget
 * submissions.
 */
namespace COPOSWeb.Repository
{
    public class WorkPlanAllocation
    {
        /// <summary>
        /// Both collections start as empty HashSets, so items can be added to them at once without
        /// a null check.
        /// </summary>
        public WorkPlanAllocation()
        {
            WorkPlanAllocationAgencyAmounts = new HashSet<WorkPlanAllocationAgencyAmount>();
            WapBudgetSubmissions = new HashSet<WapBudgetSubmission>();
        }

        public int Id { get; set; }
        public int ReportId { get; set; }
        public string Title { get; set; } = null!;
        public int Amount { get; set; }
        public DateTime? DueDate { get; set; }

        public int? ProductionPlanId { get; set; }
        public int? SubmittedById { get; set; }
        public bool? ReleasedToAgencies { get; set; }
        public DateTime? ReleasedToAgenciesDate { get; set; }
        
        public virtual ProductionPlan? ProductionPlan { get; set; }
        public virtual Report Report { get; set; }

        public virtual ICollection<WorkPlanAllocationAgencyAmount> WorkPlanAllocationAgencyAmounts { get; set; }
        public virtual ICollection<WapBudgetSubmission> WapBudgetSubmissions { get; set; }
    }
}

/*
 * Budget page model for a work plan: allocations, budget items, the allocation amount, read-only
 * and send-back state, the maximum form level, the agency name, the report year and the status.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.WorkPlan
{
    public class BudgetViewModel
    {
        public List<WorkPlanAllocationViewModel> Allocations { get; set; }
        public List<BudgetItemViewModel> Items { get; set; }
        public int AllocationAmount { get; set; }
        public bool Readonly { get; set; }
        public WorkPlanSendBackViewModel WorkPlanSendBackModel { get; set; }
        public int MaxFormLevel { get; set; }
        public string AgencyName { get; set; }
        public int ReportYear { get; set; }
        public WorkPlanStatusViewModel Status {get; set; }
    }

    /// <summary>
    /// Each allocation has its own Readonly and TotalMatches flags, separate from the page-level
    /// Readonly.
    /// </summary>
    public class WorkPlanAllocationViewModel
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public int Amount { get; set; }
        public bool TotalMatches { get; set; }
        public bool Readonly { get; set; }
    }
}

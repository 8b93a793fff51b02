/*
 * Combines the four work plan sections (community action plan, budget, enrollment goals and
 * subcontractors) with the agency name and report year.
 */
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel.WorkPlan
{
    public class FullWorkPlanViewModel
    {
        public string AgencyName { get; set; }
        public int ReportYear { get; set; }

        public CommunityActionPlanViewModel CommunityActionPlan { get; set; }

        public BudgetViewModel Budget { get; set; }

        public EnrollmentGoalsViewModel EnrollmentGoals { get; set; }

        public SubContractorsViewModel SubContractors { get; set; }
    }
}

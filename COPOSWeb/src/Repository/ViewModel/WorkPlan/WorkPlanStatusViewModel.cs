/*
 * Completion flags for the four work plan sections, plus submit permission and availability, the
 * reason submission is unavailable, and a list naming the incomplete sections.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.WorkPlan
{
    public class WorkPlanStatusViewModel
    {
        public bool CommunityActionPlanComplete { get; set; }

        public bool BudgetComplete { get; set; }

        public bool EnrollmentGoalsComplete { get; set; }

        public bool SubContractorsComplete { get; set;  }

        public bool HasSubmitPermissions { get; set; }

        public bool SubmissionAvailable { get; set; }

        public string SubmissionUnavailableReason { get; set; }

        public List<string> IncompleteSections { get; set; }
    }
}

/*
 * Send-back comments for one agency and report year, one string per work plan section, plus the
 * agencies with active send-backs and a system-admin flag.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.WorkPlan
{
    public class ReviewWorkPlanSendBacksViewModel
    {
        public int ReportYear { get; set; }
        public string AgencyName { get; set; }
        public bool LoggedInUserIsSystemAdmin { get; set; }

        public List<string> AgenciesWithActiveSendBacks { get; set; }

        public string CommunityActionPlanComments { get; set; }
        public string BudgetComments { get; set; }
        public string EnrollmentGoalsComments { get; set; }
        public string SubcontractorsComments { get; set; }
    }
}

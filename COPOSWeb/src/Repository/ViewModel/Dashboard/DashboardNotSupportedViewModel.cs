/*
 * Used where no dashboard is supported. It carries only the shared IDashboardViewModel members,
 * and IsAdminDashboard and DashboardSupported both return false. A view that checks
 * DashboardSupported first can still show user details, instructions and crisis contacts without
 * touching dashboard lists this type lacks.
 */
using COPOSWeb.Repository.Interface;

namespace COPOSWeb.Repository.ViewModel.Dashboard
{
    public class DashboardNotSupportedViewModel : IDashboardViewModel
    {
        public bool IsAdminDashboard => false;

        public bool DashboardSupported => false;

        public bool ShowAlerts { get; set; }

        public string ReportName { get; set; }

        public int CurrentQuarter { get; set; }

        public string QuarterText { get; set; }

        public string UserName { get; set; }

        public string UserType { get; set; }

        public string UserPhone { get; set; }

        public string UserExt { get; set; }

        public string UserEmail { get; set; }

        public bool ShowLocalAdminInstructions { get; set; }

        public bool ShowExecutiveDirectorInstructions { get; set; }

        public bool LoggedInUserIsExecutiveDirector { get; set; }

        public int? WorkTypeId { get; set; }

        public string CrisisContactName { get; set; }
        public string CrisisContactPhone { get; set; }
        public string CrisisContactEmail { get; set; }
    }        
}

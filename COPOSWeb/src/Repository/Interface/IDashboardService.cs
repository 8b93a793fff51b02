/*
 * A contract for the dashboard, together with the view-model interface it returns.
 * GetDashboardViewModel returns IDashboardViewModel, so any type that implements it can come back
 * from the one call. UpdateUserInfo takes a UserDTO and a login Guid, separately from the
 * dashboard reads.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.Dashboard;

namespace COPOSWeb.Repository.Interface
{
    public interface IDashboardService
    {
        /// <summary>
        /// isMasquerading is passed alongside the user and the nullable agencyId.
        /// </summary>
        IDashboardViewModel GetDashboardViewModel(int reportId, int? agencyId, bool isMasquerading, User user);
        /// <summary>
        /// Unlike the other calls, this one takes an Agency entity rather than an id, plus a month
        /// count, and needs no user.
        /// </summary>
        List<AgencyDashboardBoardHistoryViewModel> GetAgencyDashboardBoardHistoryViewModels(Agency agency, int numMonths);
        void UpdateUserInfo(UserDTO user, Guid userLoginGuid);
    }

    /// <summary>
    /// The members every dashboard view model shares. Only the two flags below are get-only, so
    /// each implementation decides them itself.
    /// </summary>
    public interface IDashboardViewModel
    {
        bool IsAdminDashboard { get; }
        bool DashboardSupported { get; }
        bool ShowAlerts { get; set; }
        string ReportName { get; set; }
        int CurrentQuarter { get; set; }
        string QuarterText { get; set; }
        string UserName { get; set; }
        string UserType { get; set; }
        string UserPhone { get; set; }
        string UserExt { get; set; }
        string UserEmail { get; set; }
        bool ShowLocalAdminInstructions { get; set; }
        bool ShowExecutiveDirectorInstructions { get; set; }
        bool LoggedInUserIsExecutiveDirector { get; set; }
        /// <summary>
        /// WorkTypeId is nullable here, unlike the int workTypeId that most services take.
        /// </summary>
        int? WorkTypeId { get; set; }
        string CrisisContactName { get; set; }
        string CrisisContactPhone { get; set; }
        string CrisisContactEmail { get; set; }
    }
}

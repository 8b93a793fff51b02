/*
 * Feeds the admin dashboard. It carries the shared IDashboardViewModel members plus statewide
 * quarterly submission rows, standard compliance, board seats, report timeliness, categories and
 * per-agency summary rows. IsAdminDashboard and DashboardSupported are fixed to true, so a view
 * can tell this model from the agency and not-supported models through the interface alone. The
 * helper classes below hold only counts and labels, and every list stays null until assigned.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using static COPOSWeb.Repository.ViewModel.Dashboard.AdminDashboardAgencySummaryViewModel;

namespace COPOSWeb.Repository.ViewModel.Dashboard
{
    public class AdminDashboardViewModel : IDashboardViewModel
    {
        public bool IsAdminDashboard => true;

        public bool DashboardSupported => true;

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

        /// <summary>
        /// Nullable here, unlike WorkTypeId on the discretionary request model, so an admin may
        /// have no work type.
        /// </summary>
        public int? WorkTypeId { get; set; }

        public string CrisisContactName { get; set; }
        public string CrisisContactPhone { get; set; }
        public string CrisisContactEmail { get; set; }
        /// <summary>
        /// Null until the builder assigns it, so a view that loops over it needs a list, even an
        /// empty one.
        /// </summary>
        public List<AdminDashboardQuarterlySubmissionViewModel> QuarterlySubmission { get; set; }

        public AdminDashboardStandardComplianceViewModel StandardCompliance { get; set; }

        public AdminDashboardBoardMembershipViewModel BoardMembership { get; set; }

        public AdminDashboardReportSubmissionViewModel ReportSubmission { get; set; }

        public List<OsCategoryDTO> Categories { get; set; }        

        public List<AdminDashboardAgencySummaryViewModel> AgencySummaries { get; set; }
    }

    public class AdminDashboardQuarterlySubmissionViewModel
    {
        public string QuarterlyReportName { get; set; }

        public int ReportId { get; set; }

        public int Quarter { get; set; }

        /// <summary>
        /// Each row repeats the current quarter next to its own Quarter, so a row can be compared
        /// with it without reaching back to the parent model.
        /// </summary>
        public int CurrentQuarter { get; set; }

        public DateTime? DueDate { get; set; }

        /// <summary>
        /// The submitted count out of AgencyCount; for example, 12 of 40 leaves 28 agencies still
        /// to submit.
        /// </summary>
        public int AgenciesSubmittedCount { get; set; }

        public int AgencyCount { get; set; }
    }

    public class AdminDashboardStandardComplianceViewModel
    {
        /// <summary>
        /// Met and not met are stored separately, so their total must be summed: 50 met plus 8 not
        /// met covers 58 standards.
        /// </summary>
        public int StandardsMet { get; set; }
        public int StandardsNotMet { get; set; }
    }

    public class AdminDashboardBoardMembershipViewModel
    {
        /// <summary>
        /// Filled plus vacant gives the total seats, for example 30 filled and 5 vacant make 35.
        /// </summary>
        public int SeatsFilled { get; set; }
        public int SeatsVacant { get; set; }
    }

    public class AdminDashboardReportSubmissionViewModel
    {
        /// <summary>
        /// "Mid-Range Report".
        /// </summary>
        public string ReportName { get; set; }
        /// <summary>
        /// On-time and late counts for the current report; the Previous fields hold the same pair
        /// for the report before it.
        /// </summary>
        public int SubmittedOnTime { get; set; }
        public int SubmittedLate { get; set; }

        public string PreviousReportName { get; set; }
        public int PreviousReportSubmittedOnTime { get; set; }
        public int PreviousReportSubmittedLate { get; set; }
    }
}

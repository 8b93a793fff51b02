/*
 * Builds report submission and status views and submits a report for an agency, for a given
 * quarter where one applies.
 */
using COPOSWeb.Repository.ViewModel.ReportSubmission;
using COPOSWeb.Repository.ViewModel.ReportStatus;
using COPOSWeb.Enums;

namespace COPOSWeb.Repository.Interface;

public interface IReportSubmissionService
{
    public ReportSubmissionViewModel GetReportSubmissionViewModel(int reportId, int? agencyId, Guid userLoginGuid);
    /// <summary>
    /// Same view as the overload above, for callers that already hold a User instead of a login
    /// Guid.
    /// </summary>
    public ReportSubmissionViewModel GetReportSubmissionViewModel(int reportId, int? agencyId, User user);
    public ReportSubmissionViewModel SubmitReport(int reportId, int? agencyId, Guid userLoginGuid);
    /// <summary>
    /// Submits on behalf of an override submission and takes already loaded report, quarter, agency
    /// and user.
    /// </summary>
    public void SubmitReportViaOverrideSubmission(Report report, ReportQuarter quarter, Agency agency, User user);
    public ReportStatusViewModel GetReportStatusViewModel(int reportId, int? agencyId, int? quarter, Guid userLoginGuid);
    /// <summary>
    /// The admin status view has no agency parameter.
    /// </summary>
    public AdminReportStatusViewModel GetAdminReportStatusViewModel(int reportId, int? quarter, Guid userLoginGuid);
}

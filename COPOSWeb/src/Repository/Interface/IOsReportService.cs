/*
 * Drives the organizational standards report for an agency: its view model, saving standards,
 * sending feedback, updating alert time frames and submitting to the executive director. It also
 * builds history, transaction log views and several printed reports. Agency ids are nullable on
 * the interactive members. The printed-report builders take fixed ids and usually a font
 * multiplier in place of a login Guid.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.OsPrintedReport;
using COPOSWeb.Repository.ViewModel.OsReport;
using COPOSWeb.Repository.ViewModel.ReportSection;
using COPOSWeb.Enums;

namespace COPOSWeb.Repository.Interface;

public interface IOsReportService
{
    public OsReportViewModel GetOsReportViewModel(int? agencyId, Guid userLoginGuid);
    public StandardViewModel SaveStandard(SaveStandardDTO saveStandard, Guid userLoginGuid);
    public StandardViewModel SendStandardFeedback(SendStandardFeedbackDTO sendStandardFeedback, Guid userLoginGuid);
    /// <summary>
    /// A null selectedDate is accepted, as is a null agencyId.
    /// </summary>
    public OsHistoryViewModel GetOsHistoryViewModel(int? agencyId, DateTime? selectedDate, Guid userLoginGuid);
    public OsTransactionLogViewModel GetOsTransactionLogViewModel(int? agencyId, int? standardId, Guid userLoginGuid);
    /// <summary>
    /// The printed-report builders from here to GetOsPerformanceReportViewModel take no login Guid
    /// or User, so they rely only on the ids and options passed in. All of them except the board
    /// and performance reports also take a fontMultiplier.
    /// </summary>
    public OsMonthlyReportViewModel GetOsMonthlyReportViewModel(int agencyId, bool showDocuments, decimal fontMultiplier);
    public UnmetStandardsReportViewModel GetUnmetStandardsReportViewModel(int agencyId, int userId, decimal fontMultiplier);
    public BoardStandardsReportViewModel GetBoardStandardsReportViewModel(int agencyId, int userId);
    /// <summary>
    /// Spans agencies: it takes only the report type and font multiplier, with no agency id.
    /// </summary>
    public OsComplianceReportViewModel GetOsComplianceReportViewModel(OsComplianceReportType reportType, decimal fontMultiplier);
    public OsSummaryReportViewModel GetOsSummaryReportViewModel(int month, int year, bool includePublic, bool includePrivate, decimal fontMultiplier);
    public OsPerformanceReportViewModel GetOsPerformanceReportViewModel(int reportId);
    public StandardViewModel UpdateOsAlertTimeFrame(UpdateOsAlertTimeFrameDTO updateOsAlertTimeFrame, Guid userLoginGuid);
    public void SubmitStandardToExecutiveDirector(int? agencyId, int standardId, Guid userLoginGuid);
    /// <summary>
    /// Works on an OsHistory entity the caller has already loaded, not on an id.
    /// </summary>
    public StandardHistoryViewModel GetStandardHistoryViewmodel(OsHistory history);
    /// <summary>
    /// Takes the standard entity itself and reports the outcome as a bool.
    /// </summary>
    public bool AddAgencyOsAlertForUnapprovedStandard(int agencyId, OsStandard standard);
}

/*
 * A contract for agency monitoring that covers four areas: monitoring details and their dashboard,
 * risk-assessment ranges, reusable monitoring paragraphs, and monitoring letters for each agency.
 * Every method takes the caller's login Guid. Each save method returns the same type as the get
 * method that matches it, so the caller gets back a view model or DTO and not just a status.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.AgencyMonitoring;

namespace COPOSWeb.Repository.Interface
{
    public interface IAgencyMonitoringService
    {
        AgencyMonitoringViewModel GetAgencyMonitoringViewModel(GetAgencyMonitoringDetailsDTO getAgencyMonitoringDetails, Guid userLoginGuid);
        AgencyMonitoringViewModel SaveAgencyMonitoringDetails(AgencyMonitoringDetailsDTO agencyMonitoringDetails, Guid userLoginGuid);
        AgencyMonitoringDashboardViewModel GetAgencyMonitoringDashboardViewModel(GetAgencyMonitoringDashboardDTO getAgencyMonitoringDashboard, Guid userLoginGuid);
        RiskAssessmentRangeDTO GetRiskAssessmentRange(int reportId, Guid userLoginGuid);
        RiskAssessmentRangeDTO SaveRiskAssessmentRange(RiskAssessmentRangeDTO riskAssessmentRange, Guid userLoginGuid);

        MonitoringParagraphManagementViewModel GetMonitoringParagraphManagementViewModel(Guid userLoginGuid);
        MonitoringParagraphManagementViewModel SaveMonitoringParagraph(MonitoringParagraphDTO paragraph, Guid userLoginGuid);
        /// <summary>
        /// Takes no paragraph data, only the caller, and returns the whole paragraph management
        /// view model.
        /// </summary>
        MonitoringParagraphManagementViewModel InsertMonitoringParagraph(Guid userLoginGuid);
        MonitoringParagraphManagementViewModel DeleteMonitoringParagraph(int id, Guid userLoginGuid);

        /// <summary>
        /// agencyId is nullable while reportId is required; the letter download below takes the
        /// same pair plus a filename.
        /// </summary>
        AgencyMonitoringLetterViewModel GetMonitoringLetterViewModel(int? agencyId, int reportId, Guid userLoginGuid);
        AgencyMonitoringLetterViewModel SaveAgencyMonitoringLetter(AgencyMonitoringLetterDTO agencyMonitoringLetter, Guid userLoginGuid);
        /// <summary>
        /// The returned FileStream holds an operating-system file handle until it is disposed.
        /// </summary>
        FileStream DownloadAgencyMonitoringLetter(int? agencyId, int reportId, string filename, Guid userLoginGuid);
    }
}

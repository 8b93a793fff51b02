/*
 * Flattens one agency's monitoring state for a report year into a single row. Each coded value
 * arrives as a nullable int with a separate display-name string beside it, and the type does not
 * derive one from the other. Nullable fields stay null when no value exists, while RiskMaxValue
 * reads 0 if never assigned.
 */
using System;
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel.AgencyMonitoring
{
    public class AgencyMonitoringViewModel
    {
        public bool LoggedInUserIsSystemAdmin { get; set; }

        public string AgencyName { get; set; }
        public string AgencyShortName { get; set; }
        public int ReportYear { get; set; }
        public int? MonitoringTypeDue { get; set; }
        public string MonitoringTypeDueDisplayName { get; set; }
        public int? MonitoringDueReason { get; set; }
        public string MonitoringDueReasonDisplayName { get; set; }
        public DateTime? LastMonitoringDate { get; set; }
        public int? LastMonitoringType { get; set; }
        public string LastMonitoringTypeDisplayName { get; set; }
        public DateTime? LastOnSiteMonitoringDate { get; set; }
        public int? RiskLevel { get; set; }
        public int RiskMaxValue { get; set; }
        public AgencyMonitoringDetailsDTO AgencyMonitoringDetails { get; set; }
        public string ProgramMonitor { get; set; }
        public int? Status { get; set; }
        /// <summary>
        /// DueDate and the two precision flags are set independently, and both flags default to
        /// false.
        /// </summary>
        public DateTime? DueDate { get; set; }
        public bool DueDateMonthOnly { get; set; }
        public bool DueDateYearOnly { get; set; }
    }
}

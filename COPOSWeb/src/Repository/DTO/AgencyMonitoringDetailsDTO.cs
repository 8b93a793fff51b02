/*
 * Carries one monitoring record for an agency and report: risk assessment, planned, scheduled and
 * completed monitoring dates, and the response outcome.
 */
using System;

namespace COPOSWeb.Repository.DTO
{
    public class AgencyMonitoringDetailsDTO
    {
        /// <summary>
        /// These three identifiers are not nullable, so an unset record reads 0 for each. The dates
        /// and flags that follow read null instead.
        /// </summary>
        public int Id { get; set; }
        public int AgencyId { get; set; }
        public int ReportId { get; set; }
        public DateTime? RiskAssessmentDate { get; set; }
        public int? RiskAssessed { get; set; }
        public bool? CriticalIssue { get; set; }
        public DateTime? PlannedMonitoringDate { get; set; }
        public DateTime? ScheduledDate { get; set; }
        public DateTime? MonitoringCompletedDate { get; set; }
        public int? MonitoringCompletedType { get; set; }
        public DateTime? LetterSentDate { get; set; }
        public int? ActionRequired { get; set; }
        public int? ResponseType { get; set; }
        public DateTime? ResponseDate { get; set; }
        public bool? ResponseRejected { get; set; }
        public DateTime? ResponseRejectedDate { get; set; }
        public DateTime? ResponseAcceptedDate { get; set; }

        public AgencyMonitoringDetailsDTO() { }
    }
}

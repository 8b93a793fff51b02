/*
 * Records one agency's monitoring cycle for a report. It holds the dates of the risk assessment,
 * planned and scheduled monitoring, completion, the letter, and the agency's response with its
 * rejection or acceptance. It also holds numeric codes for the risk, completion type, action
 * required and response type.
 */
using System;

#nullable disable

namespace COPOSWeb.Repository
{
    public class AgencyMonitoringDetails
    {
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
    }
}

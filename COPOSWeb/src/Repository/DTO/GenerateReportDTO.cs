/*
 * Carries options for generating a report file: its name, page orientation and whether to email
 * it. It also names which report, agency, production plan or discretionary request to use, and
 * holds flags for which parts to include and which documents to attach.
 */
namespace COPOSWeb.Repository.DTO
{
    public class GenerateReportDTO
    {
        public string Filename { get; set; }
        public string PageOrientation { get; set; }
        public bool Email { get; set; }
        public bool FullReportForOsDocuments { get; set; }
        public bool WorkPlanForOsDocuments { get; set; }
        public bool ProductionPlanForOsDocuments { get; set; }
        public int? ProductionPlanId { get; set; }
        public int? AgencyId { get; set; }
        public int? ReportId { get; set; }
        public bool AttachCommunityActionPlanDocuments { get; set; }
        public int? DiscretionaryRequestId { get; set; }
        public bool AttachDiscretionaryDocuments { get; set; }
        public bool ForOsDocuments { get; set; }
        public bool IsWorkPlanSubmission { get; set; }
    }
}

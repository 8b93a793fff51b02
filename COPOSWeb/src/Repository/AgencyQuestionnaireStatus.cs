/*
 * Overall questionnaire state of one agency for one report. It holds a status code, submitter,
 * approver, submission date, a subcontractor flag and an optional single section sent back.
 */
using System;

#nullable disable

namespace COPOSWeb.Repository
{
    public class AgencyQuestionnaireStatus
    {
        public int Id { get; set; }
        public int AgencyId { get; set; }
        public int ReportId { get; set; }
        public int Status { get; set; }
        public int? SubmittedById { get; set; }
        public int? ApproverId { get; set; }
        public DateTime? SubmissionDate { get; set; }
        public bool? HasSubcontractors { get; set; }
        public int? SingleSectionSendBackId { get; set; }
    }
}

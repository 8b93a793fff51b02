using System;

namespace COPOSWeb.Repository
{
    /// <summary>
    /// Quarter four submission, holding the same fields as the other quarters plus the link to the
    /// full report PDF document.
    /// </summary>
    public class Quarter4Submitted
    {
        public int AgencyId { get; set; }
        public int ReportId { get; set; }
        public int? UserId { get; set; }
        public DateTime? Date { get; set; }

        /// <summary>
        /// When agency submits their annual PDF, we upload the pdf to the document manager and save the document ID to this value,
        /// so if theagency remakes their PDF, we can just dispose of the first one.
        /// </summary>
        public int? FullReportDocumentId { get; set; }

        public virtual Agency Agency { get; set; }
        public virtual Report Report { get; set; }
        public virtual User User { get; set; }
    }
}

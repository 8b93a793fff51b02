/*
 * Carries the standards report page: met and total standard counts, the goal nesting, document
 * lists and document types.
 */
using COPOSWeb.Repository.ViewModel.OsDocument;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.OsReport
{
    public class OsReportViewModel
    {
        public int StandardsMet { get; set; }
        public int TotalStandards { get; set; }
        public int FullReportStandardId { get; set; }
        public List<GoalViewModel> Goals { get; set; }
        /// <summary>
        /// Types in the enclosing namespace take precedence over those brought in by the using
        /// directive, so this is the OsReport StandardDocumentViewModel.
        /// </summary>
        public List<StandardDocumentViewModel> AvailableDocuments { get; set; }
        public List<StandardDocumentViewModel> AvailableDocumentsByDate { get; set; }
        public List<DocumentTypeViewModel> DocumentTypes { get; set; }
    }
}

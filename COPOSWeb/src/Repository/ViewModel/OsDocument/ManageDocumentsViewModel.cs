/*
 * Holds the state of the document management page: flags, a selected document, the document and
 * replacement lists, standards and document types.
 */
using COPOSWeb.Repository.ViewModel.OsReport;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.OsDocument
{
    public class ManageDocumentsViewModel
    {
        public bool DocumentManagementEnabled { get; set; }

        public bool UploadDocumentEnabled { get; set; }

        public DocumentViewModel SelectedDocument { get; set; }

        public List<DocumentViewModel> Documents { get; set; }

        public List<DocumentViewModel> ReplacementDocuments { get; set; }

        public List<StandardViewModel> Standards { get; set; }

        public bool Readonly { get; set; }

        public List<DocumentTypeViewModel> DocumentTypes { get; set; }

        public string ReportName { get; set; }

        public string DiscretionaryRequestName { get; set; }
    }

    /// <summary>
    /// This DocumentTypeViewModel has only Id and Text. It differs from the class of the same name
    /// in the OrganizationalStandardsManagement namespace.
    /// </summary>
    public class DocumentTypeViewModel
    {
        public int Id { get; set; }

        public string Text { get; set; }
    }
}

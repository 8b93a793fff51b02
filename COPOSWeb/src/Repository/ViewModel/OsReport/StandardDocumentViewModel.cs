/*
 * An uploaded document tied to a standard; DocumentTypeId is a nullable int, so a document can
 * carry no type id.
 */
using COPOSWeb.Enums;
using System;

namespace COPOSWeb.Repository.ViewModel.OsReport
{
    public class StandardDocumentViewModel
    {
        public int StandardId { get; set; }
        public int DocumentId { get; set; }
        public string Filename { get; set; }
        public string ReferenceText { get; set; }
        public DateTime Uploaded { get; set; }
        public int? DocumentTypeId { get; set; }
    }
}

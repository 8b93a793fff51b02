/*
 * Reports the outcome of one document upload through separate flags for success and for each
 * failure kind. The nullable DocumentId may hold the new document's id.
 */
using Microsoft.AspNetCore.Http;

namespace COPOSWeb.Repository.ViewModel.OsDocument
{
    public class DocumentUploadResponseViewModel
    {
        public string Filename { get; set; }

        public bool Success { get; set; }

        public bool FileTypeNotAllowed { get; set; }

        public bool DuplicateFilename { get; set; }

        public bool ErrorEncountered { get; set; }

        public bool InvalidFilename { get; set; }

        public int? DocumentId { get; set; }
    }
}

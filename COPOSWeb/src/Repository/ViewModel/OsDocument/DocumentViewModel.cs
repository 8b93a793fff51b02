/*
 * Describes one document for display. It holds the name in several prepared forms, the type,
 * status, upload and disposal details, and the linked standards, which use view models from the
 * OsReport namespace.
 */
using COPOSWeb.Repository.ViewModel.OsReport;
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.OsDocument
{
    public class DocumentViewModel
    {
        public int DocumentId { get; set; }

        public string Filename { get; set; }

        /// <summary>
        /// The filename, its parts and its truncated and highlighted forms are separate strings,
        /// and none is derived from another here.
        /// </summary>
        public string FilenameWithoutExtension { get; set; }

        public string Extension { get; set; }

        public string TruncatedFilename { get; set; }

        public string HighlightedFilename { get; set; }

        public string FileType { get; set; }

        public DateTime UploadDate { get; set; }

        public List<StandardDocumentViewModel> Standards { get; set; }

        public bool Disposed { get; set; }

        public string DisposedBy { get; set; }

        /// <summary>
        /// DisposalDate and Status are nullable, so a document can carry no date or no status code.
        /// Disposed is a separate bool.
        /// </summary>
        public DateTime? DisposalDate { get; set; }

        public bool IsBoardMeetingMinutes { get; set; }

        public bool Shared { get; set; }

        public string UploaderName { get; set; }

        public string UploaderNameTableDisplay { get; set; }

        public int? DocumentTypeId { get; set; }

        public string DocumentTypeText { get; set; }

        public int? Status { get; set; }

        public string StatusText { get; set; }
        
        public string StatusLongText { get; set; }

        public string AssociatedItems { get; set; }

        public bool IsAssociatedWithCommunityActionPlan { get; set; }

        public string StandardText { get; set; }

        public bool AssociatedWithApprovedStandards { get; set; }
    }
}

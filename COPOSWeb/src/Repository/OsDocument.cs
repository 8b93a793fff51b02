/*
 * Entity for an uploaded document belonging to an agency, with its uploader, optional type and
 * status, and links to standards and help links. Disposal is kept as a flag alongside an optional
 * date and user id.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository
{
    public class OsDocument
    {
        /// <summary>
        /// Both collections start empty, so links can be added to a new document without null
        /// checks.
        /// </summary>
        public OsDocument()
        {
            OsStandardDocuments = new HashSet<OsStandardDocument>();
            CoposHelpLinks = new HashSet<CoposHelpLink>();
        }

        public int DocumentId { get; set; }
        public int? WorkTypeId { get; set; }
        public string Filename { get; set; }
        public int UploaderId { get; set; }
        public DateTime UploadDate { get; set; }
        public bool Disposed { get; set; }
        public DateTime? DisposalDate { get; set; }
        public int? DisposedBy { get; set; }
        public int AgencyId { get; set; }
        public int? TypeId { get; set; }

        public bool Share { get; set; }
        public bool? IsBoardMeetingMinutes { get; set; }
        public string EcsDocumentGuid { get; set; }

        /// <summary>
        /// TypeId pairs with the Type navigation to OsDocType, while DocumentTypeId has no
        /// navigation in this class.
        /// </summary>
        public int? DocumentTypeId { get; set; }
        public int? Status { get; set; }
        public int? WorkPlanReportId { get; set; }
        public bool? IsAdminUpload { get; set; }
        public int? ProductionPlanSubmittedId { get; set; }

        public virtual Agency Agency { get; set; }
        public virtual OsDocType Type { get; set; }
        public virtual User Uploader { get; set; }
        public virtual ICollection<OsStandardDocument> OsStandardDocuments { get; set; }
        public virtual ICollection<CoposHelpLink> CoposHelpLinks { get; set; }
    }
}

/*
 * Requests changes to one document. These include the minutes and shared flags, adding, removing
 * or re-referencing a standard, replacing, archiving or restoring the document, and changing its
 * type.
 */
namespace COPOSWeb.Repository.DTO
{

    public class SaveDocumentDTO
    {
        public int DocumentId { get; set; }
        public bool? IsBoardMeetingMinutes { get; set; }
        public bool? Shared { get; set; }
        public int? AddStandardId { get; set; }
        public string AddStandardReferenceText { get; set; }
        public int? RemoveStandardId { get; set; }
        public int? UpdateReferenceStandardId { get; set; }
        public string UpdateReferenceText { get; set; }
        public int? ReplaceDocumentId { get; set; }
        /// <summary>
        /// Several actions can be set in one request; this class neither orders nor limits them.
        /// </summary>
        public bool ArchiveDocument { get; set; }
        public bool RestoreDocument { get; set; }
        public int? ChangeDocumentTypeId { get; set; }
    }
}

/*
 * Carries updates to one standard for an optional agency. These cover the met answer, compliance
 * date and approval fields, selected documentation types, adding, removing or re-referencing a
 * document, and adding, deleting or updating a note.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.DTO
{
    public class SaveStandardDTO
    {
        public int StandardId { get; set; }
        public int? AgencyId { get; set; }
        public bool MetAnswer { get; set; }
        /// <summary>
        /// Kept as a string, not a date, so no parsing or date check happens here.
        /// </summary>
        public string DateOfComplianceAnswer { get; set; }
        public string ApprovalInitials { get; set; }
        public bool ApproveOrUnapproveStandard { get; set; }
        public List<int> SelectedDocumentationTypeIds { get; set; }
        public int? AddDocumentId { get; set; }
        public int? RemoveDocumentId { get; set; }
        public UpdateDocumentReferenceDTO UpdateDocumentReference { get; set; }
        public string AddNote { get; set; }
        public int? DeleteNoteId { get; set; }
        public UpdateStandardNoteDTO UpdateNote { get; set; }
    }
}

/*
 * Request payload that replaces the text of one standard note by id.
 */
namespace COPOSWeb.Repository.DTO
{
    public class UpdateStandardNoteDTO
    {
        public int NoteId { get; set; }
        public string? NoteText { get; set; }
    }
}

/*
 * Saves a note on a question; IsYtyNote picks which kind of note.
 */
namespace COPOSWeb.Repository.DTO
{
    public class SaveQuestionNoteDTO
    {
        public int QuestionId { get; set; }
        public string Note { get; set; }
        public bool IsYtyNote { get; set; }
    }
}

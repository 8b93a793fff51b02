/*
 * Saves one answer string for a question and heading pair.
 */
namespace COPOSWeb.Repository.DTO
{
    public class SaveSectionAnswerDTO
    {
        public int QuestionId { get; set; }
        public int HeadingId { get; set; }
        public string Answer { get; set; }
    }
}

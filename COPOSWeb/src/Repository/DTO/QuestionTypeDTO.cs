/*
 * Pairs a question type id with its name.
 */
namespace COPOSWeb.Repository.DTO
{
    public class QuestionTypeDTO
    {
        public int QuestionTypeId { get; set; }
        public string QuestionTypeName { get; set; }
    }
}

/*
 * Request payload with target and enrollment numbers for one question, plus optional other text.
 */
namespace COPOSWeb.Repository.DTO
{
    public class UpdateEnrollmentGoalDTO
    {
        public int QuestionId { get; set; }
        public string? OtherText { get; set; }
        public int Target { get; set; }
        public int Enrollment { get; set; }
    }
}

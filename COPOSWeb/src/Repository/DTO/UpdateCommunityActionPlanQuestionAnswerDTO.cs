/*
 * Request payload that sets the text answer to one community action plan question.
 */
namespace COPOSWeb.Repository.DTO
{
    public class UpdateCommunityActionPlanQuestionAnswerDTO
    {
        public int CommunityActionPlanQuestionId { get; set; }
        public string? Answer { get; set; }
    }
}

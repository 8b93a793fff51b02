/*
 * Holds the free-text answer to one discretionary request question.
 */
namespace COPOSWeb.Repository.DTO
{
    public class DiscretionaryRequestNarrativeAnswerDTO
    {
	    public int DiscretionaryRequestQuestionId { get; set; }
        public string? Answer { get; set; }
    }
}

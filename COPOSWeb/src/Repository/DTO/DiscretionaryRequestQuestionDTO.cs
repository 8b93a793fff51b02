/*
 * Defines one question on a report's discretionary request form: text, optional number, type id
 * and name, optional length limit, order, and required and disposed flags.
 */
namespace COPOSWeb.Repository.DTO
{
    public class DiscretionaryRequestQuestionDTO
    {
	    public int Id { get; set; }
	    public int ReportId { get; set; }
	    public string QuestionText { get; set; }
        public string? QuestionNumber { get; set; }
	    public int QuestionType { get; set; }
	    public string QuestionTypeName { get; set; }
        public int? MaxLength { get; set; }
	    public int Order { get; set; }
	    public bool Required { get; set; }
	    public bool Disposed { get; set; }
    }
}

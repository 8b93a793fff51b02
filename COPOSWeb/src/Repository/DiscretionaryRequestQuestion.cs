/*
 * Defines one question on a report's discretionary request form: its text, display number, type
 * code, optional length limit, sort order and required flag.
 */
namespace COPOSWeb.Repository;

public partial class DiscretionaryRequestQuestion
{
    public int Id { get; set; }

    public int ReportId { get; set; }

    public string QuestionText { get; set; }

    public string QuestionNumber { get; set; }

    public int QuestionType { get; set; }

    public int? MaxLength { get; set; }

    public int Order { get; set; }

    public bool Required { get; set; }

    public bool? Disposed { get; set; }
}

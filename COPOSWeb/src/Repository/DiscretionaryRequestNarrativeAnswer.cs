/*
 * Stores a discretionary request's text answer to one question, keyed by both ids.
 */
namespace COPOSWeb.Repository;

public partial class DiscretionaryRequestNarrativeAnswer
{
    public int Id { get; set; }

    public int DiscretionaryRequestId { get; set; }

    public int DiscretionaryRequestQuestionId { get; set; }

    public string Answer { get; set; }
}

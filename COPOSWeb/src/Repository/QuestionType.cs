namespace COPOSWeb.Repository;

/// <summary>
/// Lookup of the quarter a heading collects (QuestionTypeEnum).
/// </summary>
public partial class QuestionType
{
    public int QuestionTypeId { get; set; }

    public string? QuestionTypeName { get; set; }
}

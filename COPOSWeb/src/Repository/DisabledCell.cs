namespace COPOSWeb.Repository;

/// <summary>
/// A grid cell (question and heading) that takes no answer.
/// </summary>
public partial class DisabledCell
{
    public int Id { get; set; }

    public int QuestionId { get; set; }

    public int HeadingId { get; set; }
}

namespace COPOSWeb.Repository;

/// <summary>
/// An agency's note on one question; IsYtyNote marks a year-to-year variance explanation.
/// </summary>
public partial class QuestionNote
{
    public int Id { get; set; }

    public int AgencyId { get; set; }

    public int QuestionId { get; set; }

    public string? Note { get; set; }

    public bool IsYtyNote { get; set; }

    public virtual Agency? Agency { get; set; }

    public virtual Question? Question { get; set; }
}

/*
 * Makes a user an administrator of a feedback subject, with a flag for whether that user is the
 * responsible one, and references to both the subject and the user.
 */
namespace COPOSWeb.Repository;

public partial class FeedbackAdmin
{
    public int Id { get; set; }

    public int SubjectId { get; set; }

    /// <summary>
    /// FK to [User].Id
    /// </summary>
    public int UserId { get; set; }

    public bool ResponsibleUserFlag { get; set; }

    public virtual FeedbackSubject Subject { get; set; }

    public virtual User User { get; set; }
}

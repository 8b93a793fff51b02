using System.Collections.Generic;

namespace COPOSWeb.Repository;

public partial class FeedbackSubject
{
    /// <summary>
    /// Key is named SubjectId, not Id, and FeedbackAdmin.SubjectId refers to it.
    /// </summary>
    public int SubjectId { get; set; }

    public string SubjectDesc { get; set; }

    public bool ActiveFlag { get; set; }

    public string Details { get; set; }

    /// <summary>
    /// List of administrators defined for the specific feedback subject
    /// </summary>
    public virtual ICollection<FeedbackAdmin> FeedbackAdmins { get; set; } = new HashSet<FeedbackAdmin>();
}

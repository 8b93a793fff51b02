/*
 * One member of a Group. GetValue reads QuestionId, HeadingId or both, depending on the group's
 * type, so an id the type does not use may be null.
 */
namespace COPOSWeb.Repository;

public partial class GroupItems2
{
    public int Id { get; set; }

    public int? GroupId { get; set; }

    public int? QuestionId { get; set; }

    public int? HeadingId { get; set; }

    public virtual Group Group { get; set; }

    public virtual Heading Heading { get; set; }

    public virtual Question Question { get; set; }
}

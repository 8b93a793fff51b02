/*
 * Join row linking a user to a work type id; User.HasWorkType searches these rows.
 */
namespace COPOSWeb.Repository;

public partial class UserWorkType
{
    public int Id { get; set; }

    public int UserId { get; set; }

    public int WorkTypeId { get; set; }

    public virtual User User { get; set; } = null!;
}

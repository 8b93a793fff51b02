/*
 * Join row linking a user to an opt-in email entry by their ids.
 */
namespace COPOSWeb.Repository;

public partial class UserOptInEmail
{
    public int Id { get; set; }

    public int UserId { get; set; }

    public int OptInEmailId { get; set; }

    public virtual User User { get; set; } = null!;
    public virtual OptInEmail OptInEmail { get; set; }
}

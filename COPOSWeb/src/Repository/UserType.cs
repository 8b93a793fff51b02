/*
 * Lookup row naming a user type; Users lists the users assigned to it.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository;

public partial class UserType
{
    public int Id { get; set; }

    public string? UserTypeName { get; set; }

    public virtual ICollection<User> Users { get; set; } = new HashSet<User>();
}

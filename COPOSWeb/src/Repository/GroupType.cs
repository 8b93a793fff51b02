/*
 * A group type's id and name, with the groups that use it.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository;

public partial class GroupType
{
    public int Id { get; set; }

    public string Type { get; set; }

    public virtual ICollection<Group> Groups { get; set; } = new HashSet<Group>();
}

/*
 * Names one help link category with an order and an optional work type, and holds its help links
 * in a collection that starts as an empty set.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository;

public class CoposHelpLinkType
{
    public CoposHelpLinkType()
    {
        CoposHelpLinks = new HashSet<CoposHelpLink>();
    }

    public int HelpLinkTypeId { get; set; }

    public string? HelpLinkType { get; set; }

    public int? Torder { get; set; }

    public int? WorkTypeId { get; set; }

    public virtual ICollection<CoposHelpLink> CoposHelpLinks { get; set; }
}

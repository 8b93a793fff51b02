/*
 * Lookup row naming a section type; Sections lists the sections that use it.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository;

public partial class SectionType
{
    public int Id { get; set; }

    public string? SectionType1 { get; set; }

    public virtual ICollection<Section> Sections { get; set; } = new HashSet<Section>();
}

/*
 * Modification record linking a section and an agency for one quarter, with an optional user, date
 * and validity flag, and a required override flag.
 */
using System;

namespace COPOSWeb.Repository;

public partial class SectionModified
{
    public int SectionId { get; set; }

    public int AgencyId { get; set; }

    public int Quarter { get; set; }

    public int? UserId { get; set; }

    public DateTime? Date { get; set; }

    public bool? Valid { get; set; }

    public bool OverrideModification { get; set; }

    public virtual Agency Agency { get; set; } = null!;

    public virtual Section Section { get; set; } = null!;

    public virtual User? User { get; set; }
}

/*
 * Records a section as completed for an agency, linking one section and one agency, with an
 * optional user and date.
 */
using System;

namespace COPOSWeb.Repository;

public partial class SectionCompleted
{
    public int SectionId { get; set; }

    public int AgencyId { get; set; }

    public int? UserId { get; set; }

    public DateTime? Date { get; set; }

    public virtual Agency Agency { get; set; } = null!;

    public virtual Section Section { get; set; } = null!;

    public virtual User? User { get; set; }
}

/*
 * Submission record tying an agency to a report, with an optional submitting user and date; Agency
 * and Report are required navigations.
 */
using System;

namespace COPOSWeb.Repository;

public partial class TargetNumbersSubmitted
{
    public int AgencyId { get; set; }

    public int ReportId { get; set; }

    public int? UserId { get; set; }

    public DateTime? Date { get; set; }

    public virtual Agency Agency { get; set; } = null!;

    public virtual Report Report { get; set; } = null!;

    public virtual User? User { get; set; }
}

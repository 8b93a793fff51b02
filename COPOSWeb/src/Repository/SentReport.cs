/*
 * Records a report URL sent for a user, when it was sent, and whether sending succeeded.
 */
using System;

namespace COPOSWeb.Repository;

public partial class SentReport
{
    public int UserId { get; set; }

    public DateTime DateSent { get; set; }

    public string ReportUrl { get; set; } = null!;

    public bool? SentSuccess { get; set; }

    public virtual User User { get; set; } = null!;
}

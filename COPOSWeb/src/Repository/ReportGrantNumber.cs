using System;

namespace COPOSWeb.Repository;

/// <summary>
/// The grant number of one funding source for one report.
/// </summary>
public partial class ReportGrantNumber
{
    public int Id { get; set; }

    public int ReportId { get; set; }

    public int FundingSourceId { get; set; }

    public string? GrantNumber { get; set; }

    public DateTime? ExpirationDate { get; set; }

    public virtual Report? Report { get; set; }

    public virtual FundingSource? FundingSource { get; set; }
}

/*
 * A named job of one report, flagged as braided and as disposed; Report is its owning report.
 */
namespace COPOSWeb.Repository;

public partial class Job
{
    public int Id { get; set; }

    public int ReportId { get; set; }

    public string? Name { get; set; }

    public string? Description { get; set; }

    public bool Braided { get; set; }

    public bool Disposed { get; set; }

    public virtual Report? Report { get; set; }
}

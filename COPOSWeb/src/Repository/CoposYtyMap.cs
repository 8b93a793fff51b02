namespace COPOSWeb.Repository;

/// <summary>
/// Maps a cell of this year's report to the same cell of last year's report.
/// </summary>
public partial class CoposYtyMap
{
    public int Id { get; set; }

    public int? ThisReportId { get; set; }

    public int? ThisQuestionId { get; set; }

    public int? ThisHeadingId { get; set; }

    public int? LastReportId { get; set; }

    public int LastQuestionId { get; set; }

    public int LastHeadingId { get; set; }
}

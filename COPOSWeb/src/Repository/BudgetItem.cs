/*
 * Defines one ordered budget form row for a report, with display text, alternate text and a CSS
 * class name, a level, and header and total flags.
 */
namespace COPOSWeb.Repository;

public class BudgetItem
{
    public int Id { get; set; }

    public int ReportId { get; set; }

    public string Text { get; set; } = null!;

    public string EsaText { get; set; } = null!;

    public string EsaCssClassName { get; set; } = null!;

    public int FormLevel { get; set; }

    public bool IsHeader { get; set; }

    public bool IsTotal { get; set; }

    public int Order { get; set; }

    public bool? WorkPlanOnly { get; set; }
}

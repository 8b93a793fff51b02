namespace COPOSWeb.Repository;

/// <summary>
/// An agency's definition of a living wage for a report, given on a section or an initiative.
/// </summary>
public partial class LivingWageDefinition
{
    public int Id { get; set; }

    public int AgencyId { get; set; }

    public int ReportId { get; set; }

    public int? SectionId { get; set; }

    public int? InitiativeId { get; set; }

    public string? Definition { get; set; }

    public virtual Agency? Agency { get; set; }
}

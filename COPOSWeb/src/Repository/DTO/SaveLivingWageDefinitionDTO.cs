/*
 * Saves a living wage definition for a report, with an optional section or initiative id.
 */
namespace COPOSWeb.Repository.DTO;

public class SaveLivingWageDefinitionDTO
{
    public int? SectionId { get; set; }
    public int? InitiativeId { get; set; }
    public int ReportId { get; set; }
    public string LivingWageDefinition { get; set; }
}

/*
 * Defines one ordered question text for a report, with an optional character limit on its answer.
 */
namespace COPOSWeb.Repository;

public class CommunityActionPlanQuestion
{
    public int Id { get; set; }

    public int ReportId { get; set; }

    public string Text { get; set; } = null!;

    public int Order { get; set; }

    public int? CharacterLimit { get; set; }
}

/*
 * Links a document id to an agency's community action plan for a report.
 */
namespace COPOSWeb.Repository;

public class CommunityActionPlanDocument
{
    public int Id { get; set; }

    public int AgencyId { get; set; }

    public int ReportId { get; set; }

    public int DocumentId { get; set; }
}

/*
 * Plain row of ids linking an agency, report and question, with an optional override id, a note
 * and an Updated flag.
 */
namespace COPOSWeb.Repository;

public partial class SendBackItem
{
    public int Id { get; set; }

    public int AgencyId { get; set; }

    public int ReportId { get; set; }

    public int QuestionId { get; set; }

    public int? OverrideId { get; set; }

    public string? MelbenexNote { get; set; }

    public bool Updated { get; set; }
}

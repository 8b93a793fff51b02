/*
 * Saves the text of one community action plan question for a report.
 */
namespace COPOSWeb.Repository.DTO;

public class SaveCommunityActionPlanQuestionDTO
{
    public int Id { get; set; }
    public int ReportId { get; set; }
    public string Text { get; set; }
}

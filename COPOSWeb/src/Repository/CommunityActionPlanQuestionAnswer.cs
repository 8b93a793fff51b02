/*
 * Stores one agency's text answer to one community action plan question.
 */
namespace COPOSWeb.Repository;

public class CommunityActionPlanQuestionAnswer
{
    public int Id { get; set; }

    public int CommunityActionPlanQuestionId { get; set; }

    public int AgencyId { get; set; }

    public string Answer { get; set; } = null!;
}

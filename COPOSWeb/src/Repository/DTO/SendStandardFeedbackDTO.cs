/*
 * Carries feedback text on one standard, with an optional agency id.
 */
namespace COPOSWeb.Repository.DTO;

public class SendStandardFeedbackDTO
{
    public int StandardId { get; set; }
    public int? AgencyId { get; set; }
    public string Text { get; set; }
}

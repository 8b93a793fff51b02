/*
 * Carries the agency, question and report that together identify one send-back item.
 */
namespace COPOSWeb.Repository.DTO;

public class AddSendBackItemDTO
{
    public int AgencyId { get; set; }
    public int QuestionId { get; set; }
    public int ReportId { get; set; }
}

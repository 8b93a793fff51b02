/*
 * Names a send-back item to remove by agency, question and report ids.
 */
namespace COPOSWeb.Repository.DTO;

public class RemoveSendBackItemDTO
{
    public int AgencyId { get; set; }
    public int QuestionId { get; set; }
    public int ReportId { get; set; }
}

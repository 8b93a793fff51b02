/*
 * Saves a MelbenexNote on a send-back item, identified by question and agency.
 */
namespace COPOSWeb.Repository.DTO;

public class SaveSendBackItemMelbenexNoteDTO
{
    public int QuestionId { get; set; }
    public int AgencyId { get; set; }
    public string MelbenexNote { get; set; }
}

/*
 * Carries an approve flag and comments for one equipment item's disposal.
 */
namespace COPOSWeb.Repository.DTO;

public class ProcessEquipmentDisposalDTO
{
    public int EquipmentId { get; set; }
    public bool Approve { get; set; }
    public string Comments { get; set; }
}

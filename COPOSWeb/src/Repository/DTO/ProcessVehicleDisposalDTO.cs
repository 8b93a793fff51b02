/*
 * Carries an approve flag and comments for one vehicle's disposal.
 */
namespace COPOSWeb.Repository.DTO;

public class ProcessVehicleDisposalDTO
{
    public int VehicleId { get; set; }
    public bool Approve { get; set; }
    public string Comments { get; set; }
}

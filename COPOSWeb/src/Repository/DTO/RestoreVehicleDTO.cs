/*
 * Names the vehicle to restore by its VehicleId.
 */
namespace COPOSWeb.Repository.DTO;

public class RestoreVehicleDTO
{
    public int VehicleId { get; set; }
}

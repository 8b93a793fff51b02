/*
 * Names the equipment item to restore by its EquipmentId.
 */
namespace COPOSWeb.Repository.DTO;

public class RestoreEquipmentDTO
{
    public int EquipmentId { get; set; }
}

/*
 * Id and name pair for one vehicle or equipment condition.
 */
namespace COPOSWeb.Repository.DTO
{
    public class VehicleEquipmentConditionDTO
    {
        public int Id { get; set; }
        public string? Name { get; set; }
    }

}

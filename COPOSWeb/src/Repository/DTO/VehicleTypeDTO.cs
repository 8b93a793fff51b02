/*
 * Id and name pair for one vehicle type option.
 */
namespace COPOSWeb.Repository.DTO
{
    public class VehicleTypeDTO
    {
        public int Id { get; set; }
        public string? Name { get; set; }
    }
}

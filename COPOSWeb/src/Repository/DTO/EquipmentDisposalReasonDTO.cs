/*
 * Carries a disposal reason's name, optional work type and a HardDelete flag.
 */
namespace COPOSWeb.Repository.DTO
{
    public class EquipmentDisposalReasonDTO
    {
        public int Id { get; set; }
	    public int? WorkTypeId { get; set; }
        public string? Name { get; set; }
	    public bool HardDelete { get; set; }
    }
}

/*
 * Disposal reason option, optionally tied to a work type, with flags for hard deletion and for
 * transfer to another agency.
 */
namespace COPOSWeb.Repository.DTO
{
    public class VehicleDisposalReasonDTO
    {
        public int Id { get; set; }
        public int? WorkTypeId { get; set; }
        public string? Name { get; set; }
        public bool HardDelete { get; set; }
        public bool TransferredToAnotherAgency { get; set; }
    }

}

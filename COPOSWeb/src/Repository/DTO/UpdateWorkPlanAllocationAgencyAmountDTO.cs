/*
 * Request payload that sets one agency's whole-number amount within a work plan allocation.
 */
namespace COPOSWeb.Repository.DTO
{
    public class UpdateWorkPlanAllocationAgencyAmountDTO
    {
        public int WorkPlanAllocationId { get; set; }
        public int AgencyId { get; set; }
        public int Amount { get; set; }
    }
}

/*
 * Amount of one work plan allocation given to one agency. The null! initializers only silence
 * nullable warnings, so both references stay null until they are set.
 */
namespace COPOSWeb.Repository
{
    public class WorkPlanAllocationAgencyAmount
    {
        public int Id { get; set; }
        public int WorkPlanAllocationId { get; set; }
        public int AgencyId { get; set; }
        public int Amount { get; set; }

        public virtual Agency Agency { get; set; } = null!;
        public virtual WorkPlanAllocation WorkPlanAllocation { get; set; } = null!;
    }
}

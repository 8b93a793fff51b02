/*
 * Contract number an agency holds for one production plan, separate from the single ContractNumber
 * on Agency.
 */
#nullable disable

namespace COPOSWeb.Repository
{
    public class AgencyWapContractNumber
    {
        public int Id { get; set; }
        public int AgencyId { get; set; }
        public int ProductionPlanId { get; set; }
        public string ContractNumber { get; set; }

        public virtual Agency Agency { get; set; }
        public virtual ProductionPlan ProductionPlan { get; set; }
    }
}

/*
 * Links a subcontractor to one funding source id, with navigation back to the subcontractor.
 */
#nullable disable

namespace COPOSWeb.Repository
{
    public class AgencySubContractorFundingSource
    {
        public int Id { get; set; }
        public int SubContractorId { get; set; }
        public int FundingSourceId { get; set; }

        public virtual AgencySubContractor AgencySubContractor { get; set; }
    }
}

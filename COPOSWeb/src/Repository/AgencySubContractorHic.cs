/*
 * One HIC number of a subcontractor, with an optional expiration date and navigation back to the
 * subcontractor.
 */
using System;

#nullable disable

namespace COPOSWeb.Repository
{
    public class AgencySubContractorHic
    {
        public int Id { get; set; }
        public int SubContractorId { get; set; }
        public string HicNumber { get; set; }
        public DateTime? HicExpiration { get; set; }

        public virtual AgencySubContractor AgencySubContractor { get; set; }
    }
}

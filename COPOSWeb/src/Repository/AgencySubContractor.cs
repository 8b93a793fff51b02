/*
 * A subcontractor of an agency, optionally for one work type, with services, minority-owned flag,
 * email and Disposed flag. It links to its funding sources and HIC numbers. No constructor fills
 * those two collections, so they stay null until assigned or loaded.
 */
using System.Collections.Generic;

#nullable disable

namespace COPOSWeb.Repository
{
    public class AgencySubContractor
    {
        public int Id { get; set; }
        public int AgencyId { get; set; }
        public int? WorkTypeId { get; set; }
        public string Name { get; set; }
        public string ServicesProvided { get; set; }
        public bool? MinorityOwned { get; set; }
        public string Email { get; set; }
        public bool Disposed { get; set; }

        public virtual Agency Agency { get; set; }
        public virtual ICollection<AgencySubContractorFundingSource> AgencySubContractorFundingSources { get; set; }
        public virtual ICollection<AgencySubContractorHic> AgencySubContractorHics { get; set; }
    }
}

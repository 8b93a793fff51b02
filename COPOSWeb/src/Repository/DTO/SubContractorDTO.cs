/*
 * Carriers for a subcontractor's details and funding source ids, plus a list of HIC entries whose
 * two computed properties derive display values from the stored number and expiration.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository.DTO
{
    public class SubContractorDTO
    {
        public int Id { get; set; }
        public int WorkTypeId { get; set; }
        public string? Name { get; set; }
        public string? ServicesProvided { get; set; }
        public bool MinorityOwned { get; set; }
        public string? Email { get; set; }
        public bool Disposed { get; set; }
        public List<int>? FundingSourceIds { get; set; }
        public List<HicDTO>? Hics { get; set; }
    }
    public class HicDTO
    {
        public string? HicNumber { get; set; }
        public DateTime? HicExpiration { get; set; }
        public int DaysUntilHicExpiration
        {
            get
            {
                // A missing expiration yields 0, the same value as an expiration falling today.
                if (!HicExpiration.HasValue) return 0;
                // Counts whole days between today's date and the expiration date, ignoring the
                // time of day; the result is negative once the expiration has passed, so a date
                // three days ago gives -3.
                return (HicExpiration.Value.Date - DateTime.Now.Date).Days;
            }
        }
        public string HicNumberDisplay
        {
            get
            {
                // A null number shows as an empty string rather than a bare prefix.
                if (HicNumber == null) return "";
                return "PA" + HicNumber;
            }
        }
    }

}

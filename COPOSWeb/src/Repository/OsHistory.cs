/*
 * Status record of one standard for one agency at date Hdate, holding compliance date,
 * documentation, met and approval fields. It also has nullable NoDays and Required values, which
 * OsStandard declares as well.
 */
using System;

namespace COPOSWeb.Repository
{
    public class OsHistory
    {
        public DateTime Hdate { get; set; }
        public DateTime? DateOfCompliance { get; set; }
        public bool HasDocumentation { get; set; }
        public string ApprovalInitials { get; set; }
        public bool MetStatus { get; set; }
        public int StandardId { get; set; }
        public int AgencyId { get; set; }
        public bool Approved { get; set; }
        public int? NoDays { get; set; }
        public bool? Required { get; set; }

        public virtual Agency Agency { get; set; }
        public virtual OsStandard Standard { get; set; }
    }
}

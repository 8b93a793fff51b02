/*
 * Log row for one standard and agency, recording the user, the Date, a TransTypeId resolved
 * through OsTransType, and a Value kept as a string.
 */
using System;

namespace COPOSWeb.Repository
{
    public class OsTransLog
    {
        public int Id { get; set; }
        public int StandardId { get; set; }
        public int AgencyId { get; set; }
        public int UserId { get; set; }
        public int TransTypeId { get; set; }
        public DateTime Date { get; set; }
        public string Value { get; set; }

        public virtual Agency Agency { get; set; }
        public virtual OsStandard Standard { get; set; }
        public virtual OsTransType TransType { get; set; }
        public virtual User User { get; set; }
    }
}

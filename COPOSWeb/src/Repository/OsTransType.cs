/*
 * Lookup of transaction type names; each OsTransLog refers to one through TransTypeId and is
 * collected here.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository
{
    public class OsTransType
    {
        public OsTransType()
        {
            OsTransLogs = new HashSet<OsTransLog>();
        }

        public int Id { get; set; }
        public string Type { get; set; }

        public virtual ICollection<OsTransLog> OsTransLogs { get; set; }
    }
}

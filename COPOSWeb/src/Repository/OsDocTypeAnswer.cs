/*
 * Join entity tying an agency's choice of document type to a standard; it holds only the three ids
 * and their navigations.
 */
using System;

namespace COPOSWeb.Repository
{
    public class OsDocTypeAnswer
    {
        public int StandardId { get; set; }
        public int AgencyId { get; set; }
        public int TypeId { get; set; }

        public virtual Agency Agency { get; set; }
        public virtual OsStandard Standard { get; set; }
        public virtual OsDocType Type { get; set; }
    }
}

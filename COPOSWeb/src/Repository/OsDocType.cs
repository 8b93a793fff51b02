/*
 * Lookup entity for a document type, reachable both from uploaded documents and from per-agency,
 * per-standard document type answers.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository
{
    public class OsDocType
    {
        public OsDocType()
        {
            OsDocTypeAnswers = new HashSet<OsDocTypeAnswer>();
            OsDocuments = new HashSet<OsDocument>();
        }

        public int TypeId { get; set; }
        public string TypeText { get; set; }

        public virtual ICollection<OsDocTypeAnswer> OsDocTypeAnswers { get; set; }
        public virtual ICollection<OsDocument> OsDocuments { get; set; }
    }
}

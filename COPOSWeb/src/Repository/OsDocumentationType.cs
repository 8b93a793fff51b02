/*
 * Lookup entity for a documentation type, reachable from the groups that contain it through a join
 * entity and from agencies' per-standard answers that select it.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository
{
    public class OsDocumentationType
    {
        /// <summary>
        /// Empty collections keep both navigations non-null on new instances.
        /// </summary>
        public OsDocumentationType()
        {
            OsDocumentationTypeGroupDocumentationTypes = new HashSet<OsDocumentationTypeGroupDocumentationType>();
            OsStandardDocumentationTypeAnswers = new HashSet<OsStandardDocumentationTypeAnswer>();
        }

        public int DocumentationTypeId { get; set; }
        public string TypeText { get; set; }

        public virtual ICollection<OsDocumentationTypeGroupDocumentationType> OsDocumentationTypeGroupDocumentationTypes { get; set; }
        public virtual ICollection<OsStandardDocumentationTypeAnswer> OsStandardDocumentationTypeAnswers { get; set; }
    }
}

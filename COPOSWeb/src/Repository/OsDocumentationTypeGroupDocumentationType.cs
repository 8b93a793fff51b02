/*
 * Join entity placing a documentation type inside a documentation type group, with
 * DocumentationTypeOrder stored for that pairing.
 */
namespace COPOSWeb.Repository
{
    public class OsDocumentationTypeGroupDocumentationType
    {
        public int DocumentationTypeGroupId { get; set; }
        public int DocumentationTypeId { get; set; }
        public int DocumentationTypeOrder { get; set; }

        public virtual OsDocumentationType DocumentationType { get; set; }
        public virtual OsDocumentationTypeGroup DocumentationTypeGroup { get; set; }
    }
}

/*
 * Join entity recording one agency's selection of a documentation type for a standard, with
 * navigations to all three.
 */
namespace COPOSWeb.Repository
{
    public class OsStandardDocumentationTypeAnswer
    {
        public int StandardId { get; set; }
        public int DocumentationTypeId { get; set; }
        public int AgencyId { get; set; }

        public virtual Agency Agency { get; set; }
        public virtual OsDocumentationType DocumentationType { get; set; }
        public virtual OsStandard Standard { get; set; }
    }
}

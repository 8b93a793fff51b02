/*
 * Join entity linking a document to a standard, with a DocumentReference string stored on that
 * link.
 */
namespace COPOSWeb.Repository
{
    public class OsStandardDocument
    {
        public int StandardId { get; set; }
        public int DocumentId { get; set; }
        public string DocumentReference { get; set; }

        public virtual OsDocument Document { get; set; }
        public virtual OsStandard Standard { get; set; }
    }
}

/*
 * Request payload that links a standard to a document with reference text.
 */
namespace COPOSWeb.Repository.DTO
{
    public class UpdateDocumentReferenceDTO
    {
        public int StandardId { get; set; }
        public int DocumentId { get; set; }
        public string? ReferenceText { get; set; }
    }
}

/*
 * Links a document id and its optional filename to a discretionary request.
 */
namespace COPOSWeb.Repository.DTO
{
    public class DiscretionaryRequestDocumentDTO
    {
        public int DiscretionaryRequestId { get; set; }
        public int DocumentId { get; set; }
        public string? Filename { get; set; }
    }
}

/*
 * Request payload that sets the text of one documentation type by id.
 */
namespace COPOSWeb.Repository.DTO
{
    public class UpdateDocumentationTypeDTO
    {
        public int Id { get; set; }
        public string? Text { get; set; }
    }
}

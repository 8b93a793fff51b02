/*
 * Upload result that adds a document id to the success flag and message.
 */
namespace COPOSWeb.Repository.ApiResponseModels
{
    public class UploadAdminDocumentResponse : Response
    {
        public int DocumentId { get; set; }
    }

}

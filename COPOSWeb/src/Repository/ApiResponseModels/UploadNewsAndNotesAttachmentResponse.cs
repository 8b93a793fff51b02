/*
 * Document upload result that also returns a news-and-notes management view model alongside the
 * document id.
 */
using COPOSWeb.Repository.ViewModel;

namespace COPOSWeb.Repository.ApiResponseModels
{
    public class UploadNewsAndNotesAttachmentResponse : UploadAdminDocumentResponse
    {
        public NewsAndNotesManagementViewModel? NewsAndNotesManagementViewModel { get; set; }
    }
}

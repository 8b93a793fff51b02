/*
 * A contract for news and notes. It covers a management view model chosen by a disposed flag,
 * saving items, setting the disposed flag, looking up active items for a work type, and uploading
 * and removing attachments. Upload takes bytes, a file name and an attachment name and returns an
 * UploadNewsAndNotesAttachmentResponse, while removal returns the management view model.
 */
using COPOSWeb.Repository.ApiResponseModels;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel;

namespace COPOSWeb.Repository.Interface
{
    public interface INewsAndNotesService
    {
        NewsAndNotesManagementViewModel GetNewsAndNotesManagementViewModel(bool disposed);
        NewsAndNotesManagementViewModel SaveNewsAndNotes(NewsAndNotesDTO newsAndNotesDTO, User user);
        void SetNewsAndNotesDisposed(int newsAndNotesId, bool disposed, User user);
        List<NewsAndNotesDTO> GetActiveNewsAndNotes(int workTypeId);
        UploadNewsAndNotesAttachmentResponse UploadNewsAndNotesAttachment(int newsAndNotesId, byte[] fileByes, string fileName, string attachmentName, User user);
        NewsAndNotesManagementViewModel RemoveNewsAndNotesAttachment(int newsAndNotesId, int newsAndNotesAttachmentId, User user);
    }
}

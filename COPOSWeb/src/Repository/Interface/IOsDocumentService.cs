/*
 * Handles the documents attached to standards and reports: looking one up by name, downloading,
 * emailing and renaming it, and uploading it in several forms. It also lists shared and manageable
 * documents and deletes them. Some uploads take the file as a byte array with a User. Others take
 * a path to a file already on disk with a login Guid. Deleting a document's stored copy and
 * deleting its database record are separate calls.
 */
using COPOSWeb.Repository.ApiResponseModels;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.OsDocument;
using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;

namespace COPOSWeb.Repository.Interface;

public interface IOsDocumentService
{
    public string GetDocumentName(int documentId, Guid userLoginGuid);
    /// <summary>
    /// Asynchronous and returns the content as a MemoryStream, so the whole document is held in
    /// memory rather than streamed from disk.
    /// </summary>
    public Task<MemoryStream> DownloadOsDocumentAsync(int documentId, Guid userLoginGuid);
    public bool EmailOsDocument(int documentId, Guid userLoginGuid);
    public string UpdateDocumentName(int documentId, string name, Guid userLoginGuid);
    /// <summary>
    /// Takes every possible owner id at once, and only documentTypeId and workPlanReportId are
    /// nullable. The rest are plain ints, so a caller passes a value even for owners that do not
    /// apply to the upload.
    /// </summary>
    public Task<DocumentUploadResponseViewModel> UploadOsDocument(bool isBoardMeetingMinutes, int? documentTypeId, int status, string filename, string newFilename, int standardId, int communityActionPlanReportId, int discretionaryRequestId, int? workPlanReportId, int workTypeId, byte[] fileBytes, User user);
    /// <summary>
    /// This upload and the two that follow read from filePath instead of taking bytes, so the file
    /// has to exist at that path when the call runs.
    /// </summary>
    public Task UploadProductionPlan(int agencyId, int productionPlanId, string filename, string filePath, Guid userLoginGuid);
    public Task UploadFullReportAndAssociateWithFullReportStandard(int? agencyId, int reportId, string filename, string filePath, Guid userLoginGuid);
    public Task UploadFullWorkPlanAndAssociateWithWorkPlanStandard(int? agencyId, int reportId, string filename, string filePath, Guid userLoginGuid);
    public Task<UploadAdminDocumentResponse> UploadAdminDocument(byte[] fileBytes, string filename, User user);
    public List<SharedDocumentViewModel> GetSharedDocuments(Guid userLoginGuid);
    public ManageDocumentsViewModel GetManageDocumentsViewModel(GetDocumentsDTO getDocuments, Guid userLoginGuid);
    public void SaveDocument(SaveDocumentDTO saveDocument, Guid userLoginGuid);
    /// <summary>
    /// Asynchronous, unlike DeleteDocumentFromDatabase below. Removing both the stored file and its
    /// record takes both calls.
    /// </summary>
    public Task DeleteDocumentFromEcs(int documentId, User user);
    public void DeleteDocumentFromDatabase(int documentId, User user);
}

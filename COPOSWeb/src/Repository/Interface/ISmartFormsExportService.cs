/*
 * Exports a report to SmartForms as a zip built from a named template, and uploads such templates.
 */
using COPOSWeb.Repository.ViewModel.SmartFormsExport;

namespace COPOSWeb.Repository.Interface;

public interface ISmartFormsExportService
{
    public SmartFormsExportViewModel GetSmartFormsViewModel(int reportId, Guid userLoginGuid);
    public FileStream DownloadSmartFormsExportZipFile(int reportId, string templateFilename, Guid userLoginGuid);
    /// <summary>
    /// Returns whether the template upload succeeded.
    /// </summary>
    public bool UploadSmartFormsTemplate(string filename, byte[] fileBytes, Guid userLoginGuid);
}

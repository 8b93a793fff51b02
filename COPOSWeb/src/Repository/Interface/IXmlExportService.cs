/*
 * Declares report XML export: a zip download returned as a FileStream, plus lookups of how an
 * agency is identified within an export.
 */
using COPOSWeb.Enums;

namespace COPOSWeb.Repository.Interface
{
    public interface IXmlExportService
    {
        FileStream DownloadXmlExportZipFile(int reportId, string exportName, bool includeNotes, Guid userLoginGuid);
        AgencyExportIdentifierType GetAgencyExportIdentifierType(Report report);
        string GetAgencyExportIdentifier(Report report, Agency agency);
    }
}

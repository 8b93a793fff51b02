/*
 * A contract for initiative highlights and the initiative dashboard of a report. It builds view
 * models and either emails the Excel file or returns it as a FileStream, which holds a file handle
 * until disposed.
 */
using COPOSWeb.Repository.ViewModel.InitiativeDashboard;
using COPOSWeb.Repository.ViewModel.InitiativeHighlights;

namespace COPOSWeb.Repository.Interface
{
    public interface IInitiativeHighlightsService
    {
        InitiativeHighlightsViewModel GetInitiativeHighlightsViewModel(int reportId, Guid userLoginGuid);
        void EmailExcelFile(int reportId, Guid userLoginGuid);
        FileStream DownloadExcelFile(int reportId, Guid userLoginGuid);
        InitiativeDashboardViewModel GetInitiativeDashboardViewModel(int reportId, Guid userLoginGuid);
    }
}

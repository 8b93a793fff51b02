/*
 * Shows the view logs page and deletes the log files.
 */
using COPOSWeb.Repository.ViewModel.ViewLogs;

namespace COPOSWeb.Repository.Interface;

public interface IViewLogsService
{
    public ViewLogsViewModel GetViewLogsViewModel(Guid userLoginGuid);
    /// <summary>
    /// Returns nothing, so the caller does not learn from this call how many files were removed.
    /// </summary>
    public void DeleteLogFiles(Guid userLoginGuid);
}

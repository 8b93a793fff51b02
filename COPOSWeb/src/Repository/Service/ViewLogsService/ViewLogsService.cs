using COPOSWeb.Enums;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.ViewLogs;

namespace COPOSWeb.Repository.Service.ViewLogsService
{
    /// <summary>
    /// The log files NLog writes (nlog.config): the application's in ${basedir}/logs, the daily
    /// scripts' in its DailyScripts folder. Only system administrators see or delete them.
    /// </summary>
    public class ViewLogsService : IViewLogsService
    {
        public static readonly string LogsDirectory = Path.Combine(AppContext.BaseDirectory, "logs");
        public static readonly string DailyScriptLogsDirectory = Path.Combine(LogsDirectory, "DailyScripts");

        private readonly COPOSWebContext _context;

        public ViewLogsService(COPOSWebContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Newest first; each Url downloads the file through Admin/LogFile.
        /// </summary>
        public ViewLogsViewModel GetViewLogsViewModel(Guid userLoginGuid)
        {
            _CheckSystemAdministrator(userLoginGuid);
            return new ViewLogsViewModel
            {
                ErrorLogs = _GetLogFiles(LogsDirectory).Select(f => _GetLogFileViewModel(f, false)).ToList(),
                DailyScriptLogs = _GetLogFiles(DailyScriptLogsDirectory).Select(f => _GetLogFileViewModel(f, true)).ToList()
            };
        }

        /// <summary>
        /// The current day's file goes too; NLog starts it again at its next message.
        /// </summary>
        public void DeleteLogFiles(Guid userLoginGuid)
        {
            _CheckSystemAdministrator(userLoginGuid);
            NLog.LogManager.Flush();
            foreach (string file in _GetLogFiles(LogsDirectory).Concat(_GetLogFiles(DailyScriptLogsDirectory)))
                File.Delete(file);
            // Setting the configuration again closes the files NLog keeps open, so it makes new ones.
            NLog.LogManager.Configuration = NLog.LogManager.Configuration;
        }

        private static IEnumerable<string> _GetLogFiles(string directory)
        {
            return Directory.Exists(directory) ? Directory.GetFiles(directory).OrderByDescending(f => f) : Enumerable.Empty<string>();
        }

        private static LogFileViewModel _GetLogFileViewModel(string file, bool dailyScript)
        {
            string filename = Path.GetFileName(file);
            return new LogFileViewModel { Filename = filename, Url = "/Admin/LogFile?filename=" + Uri.EscapeDataString(filename) + "&dailyScript=" + dailyScript.ToString().ToLower() };
        }

        private void _CheckSystemAdministrator(Guid userLoginGuid)
        {
            var loggedInUser = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            if (loggedInUser == null) throw new Exception("User Not Found");
            if (loggedInUser.UserTypeId != (int)UserTypeEnum.SystemAdministrator) throw new Exception("Invalid Permissions");
        }
    }
}

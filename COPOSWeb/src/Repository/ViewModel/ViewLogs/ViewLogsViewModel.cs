/*
 * Two lists of log files, error logs and daily script logs, where each entry is a file name and a
 * URL.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.ViewLogs
{
    public class ViewLogsViewModel
    {
        public List<LogFileViewModel> ErrorLogs { get; set; }     
        public List<LogFileViewModel> DailyScriptLogs { get; set; }   
    }

    public class LogFileViewModel
    {
        public string Filename { get; set; }
        public string Url { get; set; }
    }
}

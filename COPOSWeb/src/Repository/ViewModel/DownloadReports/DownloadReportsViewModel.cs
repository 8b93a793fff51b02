using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.DownloadReports
{
    public class DownloadReportsViewModel
    {
        /// <summary>
        /// One menu per report the user may access; empty when NoPermissions is set.
        /// </summary>
        public List<DownloadReportsMenuViewModel> Menus { get; set; }
        /// <summary>
        /// When true the view shows no menus, whatever the other permission flags hold.
        /// </summary>
        public bool NoPermissions { get; set; }
        public bool ReportPermissions { get; set; }
        public bool OsPermissions { get; set; }
        public bool BoardPermissions { get; set; }
        public bool WorkPlanPermissions { get; set; }
        /// <summary>
        /// If the user only has permission to access one report, the name of that report so the JavaScript 
        /// object can show that report's menu on load.
        /// </summary>
        public string ReportName { get; set; }
    }
}

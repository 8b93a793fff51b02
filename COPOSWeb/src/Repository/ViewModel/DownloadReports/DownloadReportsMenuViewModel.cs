/*
 * Groups download report menu items under one named menu, with IsModule3 marking the Module 3
 * menu.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.DownloadReports
{
    public class DownloadReportsMenuViewModel
    {
        public string Name { get; set; }
        public bool IsModule3 { get; set; }
        public List<DownloadReportsMenuItemViewModel> MenuItems { get; set; }
    }
}

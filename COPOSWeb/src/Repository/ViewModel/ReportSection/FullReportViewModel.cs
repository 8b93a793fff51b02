/*
 * Top-level model for a full report: its parts plus report, user and agency names, a file name and
 * a generated-on value kept as a string.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.ReportSection
{
    public class FullReportViewModel
    {
        public List<ReportPartViewModel> Parts { get; set; }
        public string ReportName { get; set; }
        public string LoggedInUserName { get; set; }
        public string AgencyName { get; set; }
        public string Filename { get; set; }
        public string GeneratedOn { get; set; }
    }
}

/*
 * Carries an agency name, a user name and the list of standard rows for a printed board standards
 * report.
 */
using COPOSWeb.Enums;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.OsPrintedReport
{
    public class BoardStandardsReportViewModel
    {
        public string AgencyName { get; set; }
        public string UserName { get; set; }
        public List<BoardStandardsStandardViewModel> Standards { get; set; }
    }
}

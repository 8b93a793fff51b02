/*
 * Lists each agency's member count against a maximum; VacanciesOnly and FontMultiplier are
 * report-wide values held beside the list, which starts null.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.BoardReport
{
    public class BoardComplianceViewModel
    {
        public decimal FontMultiplier { get; set; }
        public bool VacanciesOnly { get; set; }

        public List<BoardComplianceAgencyViewModel> Agencies { get; set; }
    }

    public class BoardComplianceAgencyViewModel
    {
        public string AgencyName { get; set; }
        public int NumMembers { get; set; }
        public int MaxMembers { get; set; }
    }
}

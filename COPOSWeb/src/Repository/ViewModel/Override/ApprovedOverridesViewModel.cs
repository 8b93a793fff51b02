/*
 * Carries a report's approved overrides, the agencies that have them, and the logged-in user's
 * system-admin flag and agency id.
 */
using COPOSWeb.Repository.DTO;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.Override
{
    public class ApprovedOverridesViewModel
    {
        public string ReportName { get; set; }
        public string AgencyName { get; set; }
        public bool LoggedInUserIsSystemAdministrator { get; set; }
        public int LoggedInUserAgencyId { get; set; }
        public List<AgencyDTO> AgenciesWithApprovedOverrides { get; set; }
        public List<OverrideViewModel> Overrides { get; set; }
    }
}

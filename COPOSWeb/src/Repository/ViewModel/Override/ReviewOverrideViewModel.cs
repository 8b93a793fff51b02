/*
 * Holds the override review view: agencies with pending and with active overrides, the selected
 * agency's pending override, a success message and a flag for generating the agency's full report.
 */
using COPOSWeb.Repository.DTO;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.Override
{
    public class ReviewOverrideViewModel
    {
        public string ReportName { get; set; }
        public List<AgencyDTO> AgenciesWithPendingOverrides { get; set; }
        public List<ActiveOverrideAgencyViewModel> AgenciesWithActiveOverrides { get; set; }
        public OverrideViewModel SelectedAgencyPendingOverride { get; set; }
        public string SuccessMessage { get; set; }
        public bool GenerateFullReportForAgency { get; set; }
    }
}

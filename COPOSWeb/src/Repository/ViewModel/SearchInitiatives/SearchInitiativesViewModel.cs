/*
 * Holds two lists, reports and agencies, for initiative searching.
 */
using COPOSWeb.Repository.DTO;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.SearchInitiatives
{
    public class SearchInitiativesViewModel
    {
        public List<ReportDTO> Reports { get; set; }
        public List<AgencyDTO> Agencies { get; set; }
    }
}

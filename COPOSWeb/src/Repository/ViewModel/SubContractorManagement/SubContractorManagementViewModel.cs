/*
 * Pairs the subcontractor list with the list of funding sources.
 */
using System.Collections.Generic;
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel.SubContractorManagement
{
    public class SubContractorManagementViewModel
    {
        public List<SubContractorDTO> SubContractors { get; set; }

        public List<FundingSourceDTO> FundingSources { get; set; }
    }
}

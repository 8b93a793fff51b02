/*
 * Form data for an access request: the requester's name and contact fields, a list of agencies and
 * an optional suggested agency id. Work types travel in a separate model.
 */
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel.RequestSystemAccess
{
    public class RequestSystemAccessViewModel
    {
        public List<AgencyDTO> Agencies { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string Ext { get; set; }

        public int? SuggestedAgencyId { get; set; }
    }

    public class RequestSystemAccessWorkTypesViewModel
    {
        public List<WorkTypeDTO> WorkTypes { get; set; }
    }
}

/*
 * Holds the agencies offered for selection together with the id of the user's own agency.
 */
using System.Collections.Generic;
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel.AgencyMasquerade
{
    public class AgencyMasqueradeViewModel
    {
        public List<AgencyDTO> Agencies { get; set; }
        public int UserAgencyId { get; set; }
    }
}

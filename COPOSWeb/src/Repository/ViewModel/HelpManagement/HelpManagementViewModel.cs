/*
 * Carries the help link types and a work type name for a help management view.
 */
using COPOSWeb.Repository.DTO;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.HelpManagement
{
    public class HelpManagementViewModel
    {
        public List<HelpLinkTypeDTO> HelpLinkTypes { get; set; }

        public string WorkTypeName { get; set; }
    }
}

/*
 * Bundles the agency, user and work-type lists with a flag for whether the logged-in user is a
 * system administrator.
 */
using COPOSWeb.Repository.DTO;
using System.Collections.Generic;
using System.Transactions;

namespace COPOSWeb.Repository.ViewModel.TransactionLog
{
    public class TransactionLogViewModel
    {
        public List<AgencyDTO> Agencies { get; set; }
        public List<UserDTO> Users { get; set; }
        public List<WorkTypeDTO> WorkTypes { get; set; }
        public bool LoggedInUserIsSystemAdministrator { get; set; }
    }
}

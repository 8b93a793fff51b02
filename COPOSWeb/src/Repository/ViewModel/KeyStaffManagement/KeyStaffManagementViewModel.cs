/*
 * Holds one key staff record for a details view. For the list view it holds the active and
 * disposed key staff, a per-agency cap and a permission flag.
 */
using COPOSWeb.Repository.DTO;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.KeyStaffManagement
{
    public class KeyStaffDetailsViewModel
    {
        public KeyStaffDTO KeyStaff { get; set; }
    }

    public class KeyStaffManagementViewModel
    {
        public List<KeyStaffDTO> KeyStaff { get; set; }

        public List<KeyStaffDTO> DisposedKeyStaff { get; set; }

        public int MaxKeyStaffPerAgency { get; set; }

        public bool UserHasPermissions { get; set; }
    }
}

/*
 * A contract for key staff: list and detail view models plus save, dispose and restore.
 * SaveKeyStaff takes a User, while dispose and restore take a login Guid. Restore needs no
 * sectorId, unlike the restore call for board members.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.KeyStaffManagement;

namespace COPOSWeb.Repository.Interface
{
    public interface IKeyStaffManagementService
    {
        KeyStaffManagementViewModel GetKeyStaffManagementViewModel(int? agencyId, int workTypeId, User user);
        KeyStaffDetailsViewModel GetKeyStaffDetailsViewModel(int keyStaffId, int? agencyId, Guid userLoginGuid);
        void SaveKeyStaff(KeyStaffDTO keyStaffDTO, User user);
        void DisposeKeyStaff(int keyStaffId, Guid userLoginGuid);
        void RestoreKeyStaff(int keyStaffId, Guid userLoginGuid);
    }
}

/*
 * Manages Cfda numbers: one view model plus calls to insert, update and set inactive, each of
 * which returns a string rather than a view model.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.CfdaManagement;

namespace COPOSWeb.Repository.Interface
{
    public interface ICfdaManagementService
    {
        CfdaManagementViewModel GetCfdaManagementViewModel(Guid userLoginGuid);
        string InsertCfdaNumber(UpdateCfdaDTO updateCfda, Guid userLoginGuid);
        string UpdateCfdaNumber(UpdateCfdaDTO updateCfda, Guid userLoginGuid);
        string SetCfdaInactiveStatus(int cfdaId, bool inactive, Guid userLoginGuid);
    }
}

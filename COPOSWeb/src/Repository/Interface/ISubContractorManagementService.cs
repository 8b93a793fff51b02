/*
 * Lists, saves, disposes and restores subcontractors. Listing and saving are scoped by work type
 * id, and every member takes the acting User.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.SubContractorManagement;

namespace COPOSWeb.Repository.Interface;

public interface ISubContractorManagementService
{
    /// <summary>
    /// The agency id is nullable here, but the work type id is required.
    /// </summary>
    public SubContractorManagementViewModel GetSubContractorManagementViewModel(int? agencyId, int workTypeId, User user);
    public void SaveSubContractor(SubContractorDTO subContractor, int workTypeId, User user);
    public void DisposeSubContractor(int subContractorId, User user);
    public void RestoreSubContractor(int subContractorId, User user);
}

/*
 * Defines the agency operations behind organization management: building its view model, saving an
 * agency and its counties, uploading a logo, and disposing or restoring an agency.
 * SaveOrganization receives the logged-in User, and the other five members receive a login Guid.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.OrganizationManagement;
using Microsoft.AspNetCore.Http;

namespace COPOSWeb.Repository.Interface;

public interface IOrganizationManagementService
{
    public OrganizationManagementViewModel GetOrganizationManagementViewModel(int? agencyId, Guid userLoginGuid);
    public SaveOrganizationResultsViewModel SaveOrganization(AgencyDTO agencyDTO, User loggedInUser);
    public OrganizationManagementViewModel SaveCounties(AgencyDTO agency, Guid userLoginGuid);
    /// <summary>
    /// The logo comes in as raw bytes plus a filename, so a caller reads the uploaded file into
    /// memory before calling.
    /// </summary>
    public void UploadLogo(int agencyId, byte[] fileBytes, string filename, Guid userLoginGuid);
    public void DisposeOrganization(int agencyId, Guid userLoginGUid);
    public void RestoreOrganization(int agencyId, Guid userLoginGuid);
}

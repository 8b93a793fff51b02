/*
 * Covers organizational standards and the documentation types that standards ask for. Members that
 * change a standard return the standards management view model. Members that change documentation
 * types return the documentation type view model, so a page can redraw from the result of each
 * call. Every member takes the caller's login Guid.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.OrganizationalStandardsManagement;

namespace COPOSWeb.Repository.Interface;

public interface IOrganizationalStandardsManagementService
{
    public OrganizationalStandardsManagementViewModel GetOrganizationalStandardsManagementViewModel(Guid userLoginGuid);
    public OrganizationalStandardsManagementViewModel SaveStandard(StandardDTO standard, Guid userLoginGuid);
    public DocumentationTypeManagementViewModel GetDocumentationTypeManagementViewModel(Guid userLoginGuid);
    public DocumentationTypeManagementViewModel UpdateDocumentationType(UpdateDocumentationTypeDTO updateDocumentationType, Guid userLoginGuid);
    /// <summary>
    /// Removes a documentation type by its id alone and, like the other documentation-type calls,
    /// returns that documentation type view model.
    /// </summary>
    public DocumentationTypeManagementViewModel DeleteDocumentationType(int id, Guid userLoginGuid);
    /// <summary>
    /// Sets the groups of documentation types a standard asks for.
    /// </summary>
    public DocumentationTypeManagementViewModel SaveStandardDocumentationTypes(StandardDocumentationTypesViewModel standard, Guid userLoginGuid);

}

/*
 * Manages users of an agency for a report: the sortable user management view, user details and
 * their work types, saving, disposing and restoring users. It also approves or denies access
 * requests and matches Keystone logins. Email lists come from the admin email users and from
 * opted-in promoted admins.
 */
using COPOSWeb.Repository.ApiResponseModels;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.UserManagement;
using COPOSWeb.Enums;

namespace COPOSWeb.Repository.Interface;

public interface IUserManagementService
{
    /// <summary>
    /// Active and disposed users each get their own sort field and direction, so the two lists sort
    /// independently.
    /// </summary>
    public UserManagementViewModel GetUserManagementViewModel(int reportId, int? agencyId, string usersSortField, string usersSortDirection, string disposedUsersSortfield, string disposedUsersSortDirection, Guid userLoginGuid);
    public UserDetailsViewModel GetUserDetailsViewModel(int userId, int reportId, User loggedInUser);
    public UserDetailsWorkTypesViewModel GetUserDetailsWorkTypesViewModel(int userId, int? agencyId, int userTypeId, string keystoneGuid, User loggedInUser);
    /// <summary>
    /// userId and userTypeId are nullable, so work types can be resolved for a user who is not yet
    /// saved.
    /// </summary>
    public List<WorkTypeDTO> GetWorkTypesForUser(int? userId, int agencyId, int? userTypeId, string keystoneIdUserGuid);
    public UserDetailsViewModel SaveUser(int reportId, UserDTO userDTO, Guid userLoginGuid);
    public void DisposeUser(int userId, Guid userLoginGuid);
    public void RestoreUser(int userId, Guid userLoginGuid);
    /// <summary>
    /// Pending requests are identified by the keystone string, not by a user id.
    /// </summary>
    public UserDetailsViewModel ApproveUser(string keystoneIduserGuid, int reportId, Guid userLoginGuid);
    public void DenyUser(string keystoneIduserGuid, Guid userLoginGuid);
    /// <summary>
    /// Filters the agencyUsers list the caller passes in against the Keystone login information.
    /// </summary>
    public List<User> GetUsersMatchingKeystoneLogin(UserKeystoneLoginInformation keystoneLoginInformation, List<User> agencyUsers);
    public List<UserDTO> GetAdminEmailUsers(Guid userLoginGuid);
    /// <summary>
    /// Returns plain email strings for the given opt-in email type.
    /// </summary>
    public List<string> GetEmailsForOptInPromotedAdmins(OptInEmailEnum optInEmailType);
}

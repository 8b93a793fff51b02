/*
 * Lists for user management: active users, disposed users, and three lists of access requests (all
 * pending, pending, denied) that share one request row type. A system-admin flag describes the
 * viewer.
 */
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel.UserManagement
{
    public class UserManagementViewModel
    {
        public List<UserDTO> Users { get; set; }
        public List<UserDTO> DisposedUsers { get; set; }
        public List<UserPendingApprovalViewModel> AllPendingUsers { get; set; }        
        public List<UserPendingApprovalViewModel> PendingUsers { get; set; }       
        public List<UserPendingApprovalViewModel> DeniedUsers { get; set; }
        public bool LoggedInUserIsSystemAdmin { get; set; }
    }

    public class UserPendingApprovalViewModel
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Phone { get; set; }
        public string AgencyName { get; set; }
        public string AgencyShortName { get; set; }
        public int AgencyId { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// AccessRequested and Denied are nullable, so a request row can leave either one unset
        /// instead of false.
        /// </summary>
        public bool? AccessRequested { get; set; }
        public bool? Denied { get; set; }
        public string KeystoneIduserGuid { get; set; }
        public DateTime? RequestDate { get; set; }
        /// <summary>
        /// HasMatchedUser and the MatchedUser fields describe an existing user that matched this
        /// request; MultipleUsersMatched flags more than one match.
        /// </summary>
        public bool HasMatchedUser { get; set; }
        public string MatchedUserUserName { get; set; }
        public string MatchedUserUserType { get; set; }
        public string NonMatchingDataTooltip { get; set; }
        public bool MultipleUsersMatched { get; set; }
    }
}

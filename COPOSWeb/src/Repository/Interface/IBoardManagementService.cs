/*
 * A contract for board management: a permission check, board and member view models, approval of
 * board and key staff, and saving, disposing and restoring members.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.BoardManagement;

namespace COPOSWeb.Repository.Interface
{
    public interface IBoardManagementService
    {
        bool UserHasBoardManagementPermissions(User loggedInUser);
        BoardManagementViewModel GetBoardManagementViewModel(int? agencyId, int reportId, User user);
        BoardMemberDetailsViewModel GetBoardMemberDetailsViewModel(int boardMemberId, int? agencyId, Guid userLoginGuid);
        /// <summary>
        /// Approval takes initials and a nullable agencyId, whereas BoardAndKeyStaffApproved
        /// requires an agencyId.
        /// </summary>
        void ApproveBoardAndKeyStaff(int? agencyId, int reportId, string initials, User user);
        bool BoardAndKeyStaffApproved(int reportId, int agencyId);
        void SaveBoardMember(BoardMemberDTO boardMemberDTO, Guid userLoginGuid);
        void DisposeBoardMember(int boardMemberId, Guid userLoginGuid);
        /// <summary>
        /// Restore needs a sectorId, while dispose needs only the member id.
        /// </summary>
        void RestoreBoardMember(int boardMemberId, int sectorId, Guid userLoginGuid);
    }
}

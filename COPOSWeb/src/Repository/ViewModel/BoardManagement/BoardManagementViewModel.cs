/*
 * Gathers an agency's board history and member counts, with members split into public, private and
 * low-income lists. It also holds the sector list and the approval and permission flags. Both
 * member counts are nullable ints and are kept apart from the lengths of the member lists.
 */
using System;
using System.Collections.Generic;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.Dashboard;

namespace COPOSWeb.Repository.ViewModel.BoardManagement
{
    public class BoardManagementViewModel
    {
        public List<AgencyDashboardBoardHistoryViewModel> BoardHistories { get; set; }
        public int? BoardMembersEstablishedInBylaws { get; set; }
        public int? CurrentNumberBoardMembers { get; set; }
        public List<BoardMemberDTO> PublicBoardMembers { get; set; }
        public List<BoardMemberDTO> PrivateBoardMembers { get; set; }
        public List<BoardMemberDTO> LowIncomeBoardMembers { get; set; }
        public bool CanAddNewBoardMember { get; set; }
        public List<BoardSectorDTO> Sectors { get; set; }

        public bool CanApproveBoardAndKeyStaff { get; set; }
        public bool BoardAndKeyStaffApproved { get; set; }
        /// <summary>
        /// Because this value is not nullable, an unset value reads as DateTime.MinValue, so check
        /// BoardAndKeyStaffApproved before showing it.
        /// </summary>
        public DateTime BoardAndKeyStaffApprovedOn { get; set; }
        public string BoardAndKeyStaffApprovedBy { get; set; }
        public bool UserHasPermissions { get; set; }
    }
}

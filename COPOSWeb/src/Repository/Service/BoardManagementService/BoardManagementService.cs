/*
 * Handles an agency's board members, their seats, and the approval of the board and key staff for
 * a report. Member writes resolve the user from the login guid and check the agency through
 * _GetAgencyId. They then change the member and its vacancy rows in the shared context and end in
 * _SaveAndLog, which saves and then adds a transaction log row. Disposal opens a seat, adding or
 * restoring takes the oldest open seat of a sector, and a sector change does both in that order.
 * GetBoardManagementViewModel combines members, open vacancies, dashboard history and the latest
 * approval since the report's start.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.BoardManagement;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.BoardManagementService
{
    /// <summary>
    /// Each seat of a sector is a BoardVacancy row: a seat opens (StartDate) when the board
    /// composition grows or a member leaves (RemovedId), and closes (EndDate) when a member fills
    /// it (AddedId). A member may only join a sector with an open seat.
    /// </summary>
    public class BoardManagementService : IBoardManagementService, IDisposable
    {
        /// <summary>
        /// Months of board history asked of the dashboard service for the view model.
        /// </summary>
        private const int _boardHistoryMonths = 12;

        /// <summary>
        /// Dispose disposes this context, so it must not be used after the service is disposed.
        /// </summary>
        private readonly COPOSWebContext _context;
        private readonly IDashboardService _dashboardService;

        public BoardManagementService(COPOSWebContext context, IDashboardService dashboardService)
        {
            _context = context;
            _dashboardService = dashboardService;
        }

        public void Dispose()
        {
            _context.Dispose();
        }

        private User _GetLoggedInUser(Guid userLoginGuid)
        {
            // An unknown login guid throws instead of returning null, so callers use the user
            // directly.
            var loggedInUser = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            if (loggedInUser == null) throw new Exception("User Not Found");
            return loggedInUser;
        }

        /// <summary>
        /// Picks the agency to act on after the permission check: null or 0 means the user's own
        /// agency, and only a system administrator may name another. A user of agency 5 asking for
        /// 0 gets 5, and asking for 7 throws unless a system administrator. A read-only aggregate
        /// user throws even for 5.
        /// </summary>
        private int _GetAgencyId(int? agencyId, User user)
        {
            if (!UserHasBoardManagementPermissions(user)) throw new Exception("Invalid Permissions");
            if (agencyId == null || agencyId == 0) return user.AgencyId;
            if (!user.IsUserType(UserTypeEnum.SystemAdministrator) && agencyId != user.AgencyId) throw new Exception("Invalid Permissions");
            return agencyId.Value;
        }

        private BoardMember _GetBoardMember(int boardMemberId, User user)
        {
            // Single throws when no member has this id; the agency check runs only for its throw,
            // so a user can't reach another agency's member.
            var boardMember = _context.BoardMembers.Single(m => m.BoardMemberId == boardMemberId);
            _GetAgencyId(boardMember.AgencyId, user);
            return boardMember;
        }

        private List<BoardVacancy> _GetOpenVacancies(int agencyId)
        {
            // Oldest first, so _FillVacancy takes the seat that has been open longest in the
            // sector.
            return _context.BoardVacancies.Where(v => v.AgencyId == agencyId && v.EndDate == null).OrderBy(v => v.StartDate).ToList();
        }

        private void _FillVacancy(BoardMember boardMember, int sectorId)
        {
            // This queries the database, so a seat added by _OpenVacancy earlier in the same
            // unsaved call isn't found; no open seat in the sector throws before anything changes.
            var vacancy = _GetOpenVacancies(boardMember.AgencyId).FirstOrDefault(v => v.SectorId == sectorId);
            if (vacancy == null) throw new Exception("No vacancy in this sector");
            // Closing the seat links the member through the navigation, so a new member's id lands
            // on the vacancy when it is saved.
            vacancy.EndDate = DateTime.Now;
            vacancy.Added = boardMember;
            // The sector is set only after a seat is found, so a failure leaves the member's
            // sector as it was.
            boardMember.SectorId = sectorId;
        }

        private void _OpenVacancy(BoardMember boardMember)
        {
            // The seat opens in the member's current SectorId, so callers must call this before
            // the sector changes.
            _context.BoardVacancies.Add(new BoardVacancy { AgencyId = boardMember.AgencyId, SectorId = boardMember.SectorId, StartDate = DateTime.Now, Removed = boardMember });
        }

        private void _SaveAndLog(TransactionType transactionType, BoardMember boardMember, User user)
        {
            // Member and vacancy changes are saved first; if that save throws, no log row is
            // added.
            _context.SaveChanges();
            // The log names the agency and the member's full name, not the member id.
            _context.TransactionLogs.Add(new TransactionLog
            {
                AgencyId = boardMember.AgencyId,
                TransactionMsgId = (int)transactionType,
                PerformedById = user.UserId,
                DateTime = DateTime.Now,
                Notes = boardMember.GetFullName(),
                WorkTypeId = (int)WorkTypeEnum.CSBG
            });
            _context.SaveChanges();
        }

        public bool UserHasBoardManagementPermissions(User loggedInUser)
        {
            // Every user type except AggregateReadonly may manage boards.
            return !loggedInUser.IsUserType(UserTypeEnum.AggregateReadonly);
        }

        public BoardManagementViewModel GetBoardManagementViewModel(int? agencyId, int reportId, User user)
        {
            // Users without permission get an empty model flagged as such instead of an exception.
            if (!UserHasBoardManagementPermissions(user)) return new BoardManagementViewModel { UserHasPermissions = false };
            var selectedAgencyId = _GetAgencyId(agencyId, user);
            var agency = _context.Agencies.Single(a => a.AgencyId == selectedAgencyId);

            // The first ToList ends the query so the BoardMemberDTO constructor runs in memory.
            var boardMembers = _context.BoardMembers.Where(m => m.AgencyId == agency.AgencyId)
                .OrderBy(m => m.Lname).ThenBy(m => m.Fname)
                .ToList()
                .Select(m => new BoardMemberDTO(m))
                .ToList();
            var openVacancies = _GetOpenVacancies(agency.AgencyId);
            var sectors = BoardSectorDTO.GetBoardSectorDTOs();
            // A sector has a vacancy when any open seat of the agency names it;
            // CanAddNewBoardMember is true when any sector does.
            sectors.ForEach(s => s.HasVacancy = openVacancies.Any(v => v.SectorId == s.BoardSectorId));

            // The member count leaves out disposed members, but the three sector lists hold every
            // member of the sector, disposed ones too.
            var model = new BoardManagementViewModel
            {
                UserHasPermissions = true,
                BoardHistories = _dashboardService.GetAgencyDashboardBoardHistoryViewModels(agency, _boardHistoryMonths),
                BoardMembersEstablishedInBylaws = agency.MaxBoardMembers,
                CurrentNumberBoardMembers = boardMembers.Count(m => !m.Disposed),
                PublicBoardMembers = boardMembers.Where(m => m.SectorId == (int)BoardSector.Public).ToList(),
                PrivateBoardMembers = boardMembers.Where(m => m.SectorId == (int)BoardSector.Private).ToList(),
                LowIncomeBoardMembers = boardMembers.Where(m => m.SectorId == (int)BoardSector.LowIncome).ToList(),
                Sectors = sectors,
                CanAddNewBoardMember = sectors.Any(s => s.HasVacancy),
                CanApproveBoardAndKeyStaff = user.IsUserType(UserTypeEnum.ExecutiveDirector) || user.IsUserType(UserTypeEnum.LocalAdministrator),
                BoardAndKeyStaffApproved = BoardAndKeyStaffApproved(reportId, agency.AgencyId)
            };

            // _GetApprovals is newest first, so this is the latest approval since the report
            // started.
            var approval = _GetApprovals(reportId, agency.AgencyId).FirstOrDefault();
            if (approval != null)
            {
                model.BoardAndKeyStaffApprovedOn = approval.ApproveDate;
                // approval.User is loaded by the Include in _GetApprovals; the approver shows as
                // full name with initials in parentheses.
                model.BoardAndKeyStaffApprovedBy = approval.User.GetFullName() + " (" + approval.Initials + ")";
            }
            return model;
        }

        public BoardMemberDetailsViewModel GetBoardMemberDetailsViewModel(int boardMemberId, int? agencyId, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            // Id 0 asks for a blank member form, bound to the agency _GetAgencyId resolves.
            if (boardMemberId == 0)
            {
                return new BoardMemberDetailsViewModel { BoardMember = new BoardMemberDTO { AgencyId = _GetAgencyId(agencyId, user) } };
            }
            return new BoardMemberDetailsViewModel { BoardMember = new BoardMemberDTO(_GetBoardMember(boardMemberId, user)) };
        }

        /// <summary>
        /// Approvals for the report are those made since the report period began, newest first.
        /// </summary>
        private IQueryable<BoardApproval> _GetApprovals(int reportId, int agencyId)
        {
            // A report that doesn't exist or has no start date falls back to DateTime.MinValue, so
            // every approval of the agency counts.
            var reportStartDate = _context.Reports.Where(r => r.ReportId == reportId).Select(r => r.StartDate).SingleOrDefault() ?? DateTime.MinValue;
            return _context.BoardApprovals.Include(a => a.User)
                .Where(a => a.AgencyId == agencyId && a.ApproveDate >= reportStartDate)
                .OrderByDescending(a => a.ApproveDate);
        }

        public void ApproveBoardAndKeyStaff(int? agencyId, int reportId, string initials, User user)
        {
            var approvedAgencyId = _GetAgencyId(agencyId, user);
            // _GetAgencyId runs first, so read-only and wrong-agency users throw before the role
            // check; only executive directors and local administrators pass it.
            if (!(user.IsUserType(UserTypeEnum.ExecutiveDirector) || user.IsUserType(UserTypeEnum.LocalAdministrator))) throw new Exception("Invalid Permissions");
            // No report id is stored; the approval counts for any report whose start date is on or
            // before ApproveDate.
            _context.BoardApprovals.Add(new BoardApproval { AgencyId = approvedAgencyId, Initials = initials, UserId = user.UserId, ApproveDate = DateTime.Now });
            _context.SaveChanges();
        }

        public bool BoardAndKeyStaffApproved(int reportId, int agencyId)
        {
            return _GetApprovals(reportId, agencyId).Any();
        }

        public void SaveBoardMember(BoardMemberDTO boardMemberDTO, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            BoardMember boardMember;
            // Edits log as a data change; only a new member switches this to BoardMemberAdded.
            var transactionType = TransactionType.BoardMemberDataChanged;
            if (boardMemberDTO.BoardMemberId == 0)
            {
                // The new member is added to the context before _FillVacancy so the vacancy's
                // Added link points at the tracked row; if the sector has no open seat the call
                // throws and nothing is saved.
                boardMember = new BoardMember { AgencyId = _GetAgencyId(boardMemberDTO.AgencyId, user), DateCreated = DateTime.Now, Disposed = false };
                _context.BoardMembers.Add(boardMember);
                _FillVacancy(boardMember, boardMemberDTO.SectorId);
                transactionType = TransactionType.BoardMemberAdded;
            }
            else
            {
                boardMember = _GetBoardMember(boardMemberDTO.BoardMemberId, user);
                // A disposed member holds no seat, so its sector isn't changed here;
                // RestoreBoardMember chooses its sector on return.
                if (boardMember.SectorId != boardMemberDTO.SectorId && !boardMember.Disposed)
                {
                    // Order matters: the old seat opens while SectorId is still the old sector,
                    // then filling sets the new one. A Public member moved to Private opens a
                    // Public seat and closes the oldest open Private seat, or throws if Private
                    // has none.
                    _OpenVacancy(boardMember);
                    _FillVacancy(boardMember, boardMemberDTO.SectorId);
                }
            }

            // Lname may not be empty; the other texts are stored empty when not given.
            boardMember.Fname = boardMemberDTO.Fname ?? "";
            boardMember.MiddleInitial = boardMemberDTO.MiddleInitial ?? "";
            boardMember.Lname = boardMemberDTO.Lname;
            boardMember.Suffix = boardMemberDTO.Suffix ?? "";
            boardMember.Position = boardMemberDTO.Position ?? "";
            boardMember.Title = boardMemberDTO.Title ?? "";
            boardMember.County = boardMemberDTO.County ?? "";
            boardMember.Phone = boardMemberDTO.Phone ?? "";
            boardMember.Email = boardMemberDTO.Email ?? "";
            boardMember.Extension = boardMemberDTO.Extension ?? "";
            boardMember.StartTerm = boardMemberDTO.StartTerm;
            boardMember.EndTerm = boardMemberDTO.EndTerm;
            boardMember.BoardStartDate = boardMemberDTO.BoardStartDate;
            boardMember.RepresentativeFname = boardMemberDTO.RepresentativeFname ?? "";
            boardMember.RepresentativeLname = boardMemberDTO.RepresentativeLname ?? "";
            boardMember.Organization = boardMemberDTO.Organization ?? "";
            boardMember.Committees = boardMemberDTO.Committees ?? "";
            boardMember.Geographic = boardMemberDTO.Geographic ?? "";

            // Saves the member and vacancy changes, then logs the transaction type chosen above.
            _SaveAndLog(transactionType, boardMember, user);
        }

        public void DisposeBoardMember(int boardMemberId, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            var boardMember = _GetBoardMember(boardMemberId, user);
            // A second disposal would open a second seat for the same member, so it is refused.
            if (boardMember.Disposed) throw new Exception("Already disposed");
            boardMember.Disposed = true;
            // Opens a seat in the sector the member held.
            _OpenVacancy(boardMember);
            _SaveAndLog(TransactionType.BoardMemberRemoved, boardMember, user);
        }

        public void RestoreBoardMember(int boardMemberId, int sectorId, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            var boardMember = _GetBoardMember(boardMemberId, user);
            if (!boardMember.Disposed) throw new Exception("Not disposed");
            // The seat is filled before Disposed is cleared, so a sector with no open seat throws
            // and the member stays disposed; the member may return to a different sector than
            // before.
            _FillVacancy(boardMember, sectorId);
            boardMember.Disposed = false;
            _SaveAndLog(TransactionType.BoardMemberRestored, boardMember, user);
        }
    }
}

/*
 * Builds the view models for the printed board reports from the context, without changing any
 * data. The single-agency listing and sign-in sheet share _GetMembers, which keeps members not
 * disposed in sector and then name order. The aggregate and compliance reports cover the agencies
 * _GetAgencies returns, sorted by name. fontMultiplier passes to each model unchanged.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.BoardReport;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.BoardReportService
{
    /// <summary>
    /// The printed board reports (/Auth/PrintReport?boardReport=...), from the board members (not
    /// disposed) and the open vacancies the board pages keep, and each agency's seats by sector.
    /// </summary>
    public class BoardReportService : IBoardReportService
    {
        private readonly COPOSWebContext _context;

        public BoardReportService(COPOSWebContext context)
        {
            _context = context;
        }

        public BoardListingViewModel GetBoardListingViewModel(int agencyId, decimal fontMultiplier)
        {
            // Single throws for an unknown agency id. The phone gets " x" and the extension only
            // when one is stored, and the area is Geographic or else County. The term is null only
            // when both dates are missing; a single missing date prints as empty beside the dash.
            return new BoardListingViewModel
            {
                AgencyName = _context.Agencies.Single(a => a.AgencyId == agencyId).AgencyName,
                FontMultiplier = fontMultiplier,
                Members = _GetMembers(agencyId).Select(m => new BoardListingMemberViewModel
                {
                    Name = m.GetFullName(),
                    Sector = (BoardSector)m.SectorId,
                    SectorName = m.Sector?.SectorName,
                    Position = m.Position,
                    Phone = string.IsNullOrEmpty(m.Extension) ? m.Phone : $"{m.Phone} x{m.Extension}",
                    Email = m.Email,
                    AreaRepresented = string.IsNullOrEmpty(m.Geographic) ? m.County : m.Geographic,
                    CurrentTerm = m.StartTerm == null && m.EndTerm == null ? null : $"{m.StartTerm:MM/dd/yyyy} - {m.EndTerm:MM/dd/yyyy}"
                }).ToList()
            };
        }

        public BoardSignInSheetViewModel GetBoardSignInSheetViewModel(int agencyId, decimal fontMultiplier)
        {
            // Names are sorted by full name here, not in the sector order _GetMembers returns.
            return new BoardSignInSheetViewModel
            {
                AgencyName = _context.Agencies.Single(a => a.AgencyId == agencyId).AgencyName,
                FontMultiplier = fontMultiplier,
                BoardMembers = _GetMembers(agencyId).Select(m => m.GetFullName()).OrderBy(n => n).ToList()
            };
        }

        public AggregateBoardReportViewModel GetAggregateBoardReportViewModel(decimal fontMultiplier)
        {
            var agencies = _GetAgencies();
            // All active members are loaded once and split by agency and sector in memory.
            var members = _context.BoardMembers.Where(m => !m.Disposed).ToList();
            // Each agency gets one entry for each BoardSector value. The seat count is the
            // agency's Public or Private count, any other sector uses the low-income count, and a
            // null count shows 0.
            return new AggregateBoardReportViewModel
            {
                FontMultiplier = fontMultiplier,
                Agencies = agencies.Select(a => new AggregateBoardReportAgencyViewModel
                {
                    AgencyName = a.AgencyName,
                    Sectors = Enum.GetValues<BoardSector>().Select(s => new AggregateBoardReportSectorViewModel
                    {
                        Sector = s,
                        SectorMax = (s == BoardSector.Public ? a.PublicBoardMembers : s == BoardSector.Private ? a.PrivateBoardMembers : a.LowIncomeBoardMembers) ?? 0,
                        MemberNames = members.Where(m => m.AgencyId == a.AgencyId && m.SectorId == (int)s).OrderBy(m => m.Lname).Select(m => m.GetFullName()).ToList()
                    }).ToList()
                }).ToList()
            };
        }

        /// <summary>
        /// Each agency's members against its seats; with vacanciesOnly, only the agencies with an
        /// open vacancy.
        /// </summary>
        public BoardComplianceViewModel GetBoardComplianceViewModel(bool vacanciesOnly, decimal fontMultiplier)
        {
            // Agencies with at least one seat still open.
            var vacantAgencyIds = _context.BoardVacancies.Where(v => v.EndDate == null).Select(v => v.AgencyId).Distinct().ToList();
            // Active member counts per agency; an agency with none has no group and shows 0.
            var counts = _context.BoardMembers.Where(m => !m.Disposed).GroupBy(m => m.AgencyId).Select(g => new { AgencyId = g.Key, Count = g.Count() }).ToList();
            return new BoardComplianceViewModel
            {
                FontMultiplier = fontMultiplier,
                VacanciesOnly = vacanciesOnly,
                Agencies = _GetAgencies().Where(a => !vacanciesOnly || vacantAgencyIds.Contains(a.AgencyId)).Select(a => new BoardComplianceAgencyViewModel
                {
                    AgencyName = a.AgencyName,
                    NumMembers = counts.SingleOrDefault(c => c.AgencyId == a.AgencyId)?.Count ?? 0,
                    MaxMembers = a.MaxBoardMembers ?? 0
                }).ToList()
            };
        }

        private List<BoardMember> _GetMembers(int agencyId)
        {
            // Sector is included so the listing can show its name.
            return _context.BoardMembers.Include(m => m.Sector).Where(m => m.AgencyId == agencyId && !m.Disposed)
                .OrderBy(m => m.SectorId).ThenBy(m => m.Lname).ThenBy(m => m.Fname).ToList();
        }

        /// <summary>
        /// The agencies that keep a board: not disposed and not the state office.
        /// </summary>
        private List<Agency> _GetAgencies()
        {
            // An agency with any system administrator user counts as the state office.
            var stateOfficeIds = _context.Users.Where(u => u.UserTypeId == (int)UserTypeEnum.SystemAdministrator).Select(u => u.AgencyId).Distinct().ToList();
            return _context.Agencies.Where(a => a.Disposed != true && !stateOfficeIds.Contains(a.AgencyId)).OrderBy(a => a.AgencyName).ToList();
        }
    }
}

/*
 * Lists one agency's board members with their contact and term details. Each member holds both a
 * sector name string and a BoardSector enum value, and under nullable annotations every string
 * field except Name is marked as possibly null.
 */
using System.Collections.Generic;
using COPOSWeb.Enums;

namespace COPOSWeb.Repository.ViewModel.BoardReport
{
    public class BoardListingViewModel
    {
        public string AgencyName { get; set; }
        public decimal FontMultiplier { get; set; }
        public List<BoardListingMemberViewModel> Members { get; set; }
    }

    public class BoardListingMemberViewModel
    {
        public string Name { get; set; }
        public string? SectorName { get; set; }
        public BoardSector Sector { get; set; }
        public string? Position { get; set; }
        public string? Phone { get; set; }
        public string? Email { get; set; }
        public string? AreaRepresented { get; set; }
        public string? CurrentTerm { get; set; }
    }
}

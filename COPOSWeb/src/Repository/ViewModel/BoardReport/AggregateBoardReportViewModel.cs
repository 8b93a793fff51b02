/*
 * Groups board members by sector under each agency, with a SectorMax count beside each sector's
 * member names. Agencies is declared as a public field, not a property, so tools that read only
 * properties do not see it.
 */
namespace COPOSWeb.Repository.ViewModel.BoardReport
{
    using System.Collections.Generic;
    using COPOSWeb.Enums;

    public class AggregateBoardReportViewModel
    {
        public List<AggregateBoardReportAgencyViewModel> Agencies;
        public decimal FontMultiplier { get; set; }
    }

    public class AggregateBoardReportAgencyViewModel
    {
        public string AgencyName { get; set; }
        public List<AggregateBoardReportSectorViewModel> Sectors { get; set; }
    }

    public class AggregateBoardReportSectorViewModel
    {
        public BoardSector Sector { get; set; }
        public int SectorMax { get; set; }
        public List<string> MemberNames { get; set; }
    }
}

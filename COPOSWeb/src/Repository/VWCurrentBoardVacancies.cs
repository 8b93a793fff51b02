/*
 * Row for one board vacancy, tied to an agency and a sector, with an optional date range and
 * optional ids for the removed and added entries.
 */
namespace COPOSWeb.Repository
{

    public class VWCurrentBoardVacancies
    {
        private readonly COPOSWebContext _context;

        public VWCurrentBoardVacancies(COPOSWebContext context)
        {
            _context = context;
        }

        public int Id { get; set; }
        public int AgencyId { get; set; }
        public int SectorId { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// Both ids are nullable, so a row may carry neither, one, or both of them.
        /// </summary>
        public int? RemovedId { get; set; }
        public int? AddedId { get; set; }

        public bool AgencyIsMelbenex { get; set; }
    }
}

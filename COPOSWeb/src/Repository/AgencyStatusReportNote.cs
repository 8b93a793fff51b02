/*
 * A note one agency has for one report, filed under a Domain string.
 */
#nullable disable

namespace COPOSWeb.Repository
{
    public class AgencyStatusReportNote
    {
        public int Id { get; set; }
        public int ReportId { get; set; }
        public int AgencyId { get; set; }
        public string Domain { get; set; }
        public string Note { get; set; }
    }
}

/*
 * Carries a quarter name plus one row per agency, each with the agency name, the executive
 * director name and an optional, nullable date.
 */
namespace COPOSWeb.Repository.ViewModel.ReportStatus
{
    public class AdminReportStatusViewModel
    {
        public string QuarterName { get; set; }
        public List<AdminReportStatusAgencyViewModel> Agencies { get; set; }
    }

    public class AdminReportStatusAgencyViewModel
    {
        public string AgencyName { get; set; }
        public string ExecutiveDirectorName { get; set; }
        public DateTime? Date { get; set; }
    }
}

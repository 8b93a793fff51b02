/*
 * Query for a report's monitoring dashboard: sort column and direction, and a flag to limit it to
 * monitored agencies.
 */
namespace COPOSWeb.Repository.DTO
{
    public class GetAgencyMonitoringDashboardDTO
    {
        public int ReportId { get; set; }
        public string SortColumn { get; set; }
        public string SortDirection { get; set; }
        public bool MonitoredAgenciesOnly { get; set; }
    }
}

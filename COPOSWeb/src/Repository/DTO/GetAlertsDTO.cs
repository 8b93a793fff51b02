/*
 * Query options for an alert list: alert kind flag, monitored-only filter, optional agency, and
 * sort field and direction.
 */
namespace COPOSWeb.Repository.DTO
{
    public class GetAlertsDTO
    {
        public bool IsProgramSpecialistAlerts { get; set; }
        public bool MonitoredAgenciesOnly { get; set; }
        public int? AgencyId { get; set; }
        public string SortField { get; set; }
        public string SortDirection { get; set; }
    }
}

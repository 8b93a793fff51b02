/*
 * Query naming a report and, optionally, one agency for monitoring details.
 */
namespace COPOSWeb.Repository.DTO
{
    public class GetAgencyMonitoringDetailsDTO
    {
        public int? AgencyId { get; set; }
        public int ReportId { get; set; }
    }
}

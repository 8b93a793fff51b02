/*
 * Query for a report's integrity check, optionally for one agency.
 */
namespace COPOSWeb.Repository.DTO
{
    public class GetReportIntegrityDTO
    {
        public int? AgencyId { get; set; }
        public int ReportId { get; set; }
    }
}

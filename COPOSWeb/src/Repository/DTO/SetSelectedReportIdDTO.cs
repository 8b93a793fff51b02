/*
 * Request payload carrying only the id of a report to select.
 */
namespace COPOSWeb.Repository.DTO
{
    public class SetSelectedReportIdDTO
    {
        public int ReportId { get; set; }
    }
}

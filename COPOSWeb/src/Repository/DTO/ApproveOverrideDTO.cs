/*
 * Carries the agency, report and optional message for an override approval.
 */
namespace COPOSWeb.Repository.DTO
{
    public class ApproveOverrideDTO
    {
        public int AgencyId { get; set; }
        public int ReportId { get; set; }
        public string? Message { get; set; }
    }
}

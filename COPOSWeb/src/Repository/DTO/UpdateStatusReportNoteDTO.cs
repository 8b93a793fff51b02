/*
 * Request payload that sets the note for one domain of a status report.
 */
namespace COPOSWeb.Repository.DTO
{
    public class UpdateStatusReportNoteDTO
    {
        public int ReportId { get; set; }
        public string? Domain { get; set; }
        public string? Note { get; set; }
    }
}

/*
 * Holds a job linked to a report by ReportId, with optional name and description and two flags.
 */
namespace COPOSWeb.Repository.DTO
{
    public class JobDTO
    {
        public int Id { get; set; }
        public int ReportId { get; set; }
        public string? Name { get; set; }
        public string? Description { get; set; }
        public bool Braided { get; set; }
        public bool Disposed { get; set; }
    }
}

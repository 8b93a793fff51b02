/*
 * Request payload naming a report, plus an optional production plan id and an optional allocation
 * id.
 */
namespace COPOSWeb.Repository.DTO
{
    public class SubmitWorkPlanToAgenciesDTO
    {
        public int ReportId { get; set; }
        public int? ProductionPlanId { get; set; }
        public int? AllocationId { get; set; }
    }
}

/*
 * Query for a budget by work plan report, discretionary request or agency; each is optional.
 */
namespace COPOSWeb.Repository.DTO
{
    public class GetEsaBudgetDTO
    {
        public int? WorkPlanReportId { get; set; }
        public int? DiscretionaryRequestId { get; set; }
        public int? AgencyId { get; set; }
    }
}

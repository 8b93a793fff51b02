/*
 * Request payload that sets a subcontractor's decimal amount on one report.
 */
namespace COPOSWeb.Repository.DTO
{
    public class UpdateSubContractorAmountDTO
    {
        public int ReportId { get; set; }
        public int SubContractorId { get; set; }
        public decimal Amount { get; set; }
    }
}

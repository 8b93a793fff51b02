/*
 * A decimal amount for one subcontractor in one report. It holds an optional agency and work type,
 * along with its own Name, ServicesProvided and Disposed values.
 */
#nullable disable

namespace COPOSWeb.Repository
{
    public class AgencySubContractorAmount
    {
        public int Id { get; set; }
        public int SubContractorId { get; set; }
        public int? AgencyId { get; set; }
        public int ReportId { get; set; }
        public int? WorkTypeId { get; set; }
        public decimal? Amount { get; set; }
        public string Name { get; set; }
        public string ServicesProvided { get; set; }
        public bool? Disposed { get; set; }
    }
}

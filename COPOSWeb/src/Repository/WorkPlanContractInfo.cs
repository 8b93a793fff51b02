
/*
 * Contract number and optional start and end dates for one agency under one report.
 */
namespace COPOSWeb.Repository;

public class WorkPlanContractInfo
{
    public int Id { get; set; }
    public int AgencyId { get; set; }
    public int ReportId { get; set; }
    public string? ContractNumber { get; set; }
    public DateTime? ContractStartDate { get; set; }
    public DateTime? ContractEndDate { get; set; }
}

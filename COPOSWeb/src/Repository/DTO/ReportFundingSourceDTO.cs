/*
 * Links a funding source to a report by ids, with its name, grant number and optional expiration
 * date.
 */
using System;

namespace COPOSWeb.Repository.DTO;

public class ReportFundingSourceDTO
{
    public int ReportId { get; set; }
    public int FundingSourceId { get; set; }
    public string Name { get; set; }
    public string GrantNumber { get; set; }
    public DateTime? ExpirationDate { get; set; }
}

/*
 * An agency's unit cost for a fuel type within one report; UnitCost and NotApplicable are both
 * nullable.
 */
namespace COPOSWeb.Repository;

public partial class FuelTypePrice
{
    public int Id { get; set; }

    public int FuelTypeId { get; set; }

    public int AgencyId { get; set; }

    public int ReportId { get; set; }

    public decimal? UnitCost { get; set; }

    public bool? NotApplicable { get; set; }
}

/*
 * Saves a section's unit cost for one fuel type, or marks it not applicable.
 */
namespace COPOSWeb.Repository.DTO;

public class SaveFuelPriceDTO
{
    public int SectionId { get; set; }
    public int FuelTypeId { get; set; }
    public decimal? UnitCost { get; set; }
    public bool NotApplicable { get; set; }
}

/*
 * A fuel type's name and the unit its quantities are measured in.
 */
namespace COPOSWeb.Repository;

public partial class FuelType
{
    public int Id { get; set; }

    public string Name { get; set; }

    public string UnitOfMeasure { get; set; }
}

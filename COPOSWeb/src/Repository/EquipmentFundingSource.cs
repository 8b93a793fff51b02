/*
 * Links one equipment item to one funding source and keeps a reference back to that Equipment
 * object.
 */
namespace COPOSWeb.Repository;

public partial class EquipmentFundingSource
{
    public int Id { get; set; }

    public int EquipmentId { get; set; }

    public int FundingSourceId { get; set; }

    public Equipment Equipment { get; set; }
}

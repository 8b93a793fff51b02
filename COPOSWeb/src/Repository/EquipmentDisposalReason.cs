/*
 * Names a reason equipment is disposed of, optionally tied to a work type, with a HardDelete flag.
 */
namespace COPOSWeb.Repository;

public partial class EquipmentDisposalReason
{
    public int Id { get; set; }

    public int? WorkTypeId { get; set; }

    public string Name { get; set; }

    public bool HardDelete { get; set; }
}

/*
 * Names the four states a vehicle equipment record can hold, numbered 1 to 4.
 */
namespace COPOSWeb.Enums
{
    public enum VehicleEquipmentStatusEnum
    {
        Active = 1,
        PendingDisposal = 2,
        SentBack = 3,
        Disposed = 4
    }
}

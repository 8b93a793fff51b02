/*
 * Names five vehicle equipment condition grades, numbered 1 to 5, with Other last.
 */
namespace COPOSWeb.Enums
{
    public enum VehicleEquipmentConditionEnum
    {
        Excellent = 1,
        Good = 2,
        Fair = 3,
        Poor = 4,
        Other = 5,
    }
}

/*
 * Names the two work types, with CSBG as 1 and WAP as 2.
 */
namespace COPOSWeb.Enums
{
    public enum WorkTypeEnum
    {
        CSBG = 1,
        WAP = 2
    }
}

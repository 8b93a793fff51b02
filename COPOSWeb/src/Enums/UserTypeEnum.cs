/*
 * Names the five kinds of user account, numbered 1 to 5, so 0 matches no member.
 */
namespace COPOSWeb.Enums
{
    public enum UserTypeEnum
    {
        User = 1,
        SystemAdministrator = 2,
        LocalAdministrator = 3,
        ExecutiveDirector = 4,
        AggregateReadonly = 5
    }
}

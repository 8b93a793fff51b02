/*
 * Ranks a user's access as none, read or write, numbered from 1.
 */
namespace COPOSWeb.Enums
{
    public enum UserPermissionLevel
    {
        NoAccess = 1,
        ReadAccess = 2,
        WriteAccess = 3,
    }
}

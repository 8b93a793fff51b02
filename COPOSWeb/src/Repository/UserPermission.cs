/*
 * Per-part read, write and no-access flags for a user, plus a static report-wide check.
 */
using COPOSWeb.Enums;
using System.Collections.Generic;
using System.Linq;

namespace COPOSWeb.Repository;

public partial class UserPermission
{
    public int PartId { get; set; }

    public int UserId { get; set; }

    public bool? ReadAccess { get; set; }

    public bool? WriteAccess { get; set; }

    public bool? NoAccess { get; set; }

    public virtual Part Part { get; set; } = null!;

    public virtual User User { get; set; } = null!;
    /// <summary>
    /// For the User type, each id in reportPartIds needs exactly one matching permission. A missing
    /// row fails, and duplicate rows make SingleOrDefault throw. A flag fails only when explicitly
    /// false, so a null ReadAccess or WriteAccess counts as granted. An empty id list returns true.
    /// </summary>
    public static bool UserHasFullReportReadWritePermissions(UserTypeEnum usertype, List<int> reportPartIds, List<UserPermission> reportPermissions)
    {
        //user permissions don't apply, admins always have full access
        if (usertype != UserTypeEnum.User)
            return true;

        foreach (int partId in reportPartIds)
        {
            var userPermission = reportPermissions.SingleOrDefault(up => up.PartId == partId);
            if (userPermission == null)
                return false;
            if (userPermission.ReadAccess == false || userPermission.WriteAccess == false)
                return false;
        }

        return true;
    }
}

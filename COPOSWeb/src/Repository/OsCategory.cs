/*
 * Entity for a category that sits under a goal and owns standards and per-user permission rows.
 * GetUserPermissionLevel turns a user and a supplied permission list into an access level for this
 * category, choosing the outcome from the user's type first and only then from the rows.
 */
using System.Collections.Generic;
using System.Linq;
using COPOSWeb.Enums;

namespace COPOSWeb.Repository
{
    public class OsCategory
    {
        public OsCategory()
        {
            // Both collections start empty, so a new category has non-null navigation collections
            // to add to.
            OsPermissions = new HashSet<OsPermission>();
            OsStandards = new HashSet<OsStandard>();
        }

        public int CategoryId { get; set; }
        public string CategoryName { get; set; }
        public int CategoryOrder { get; set; }
        public int GoalId { get; set; }
        public string HelpText { get; set; }

        public virtual OsGoal Goal { get; set; }
        public virtual ICollection<OsPermission> OsPermissions { get; set; }
        public virtual ICollection<OsStandard> OsStandards { get; set; }

        public UserPermissionLevel GetUserPermissionLevel(User loggedInUser, List<OsPermission> permissions)
        {
            // UserTypeId is nullable and .Value throws when it is null, so the user must have a
            // type set before this is called.
            UserTypeEnum userType = (UserTypeEnum)loggedInUser.UserTypeId.Value;

            // Aggregate Readonly users will never have write access
            if (userType == UserTypeEnum.AggregateReadonly)
            {
                return UserPermissionLevel.NoAccess;
            }

            // Category-level permissions only apply to permition level "User". Administrators have permission to everything.
            else if (userType == UserTypeEnum.User)
            {
                // Write is checked before read, so a row with both flags gives WriteAccess. Rows
                // for other categories are ignored, so an empty list gives NoAccess.
                if (permissions.Any(p => p.CategoryId == this.CategoryId && p.WriteAccess))
                {
                    return UserPermissionLevel.WriteAccess;
                }
                else if (permissions.Any(p => p.CategoryId == this.CategoryId && p.ReadAccess))
                {
                    return UserPermissionLevel.ReadAccess;
                }
                else
                {
                    return UserPermissionLevel.NoAccess;
                }
            }
            else
            {
                return UserPermissionLevel.WriteAccess;
            }
        }
    }
}

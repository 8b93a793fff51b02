/*
 * Per-user, per-category flags read by OsCategory.GetUserPermissionLevel, where WriteAccess
 * outranks ReadAccess when both are set.
 */
namespace COPOSWeb.Repository
{
    public class OsPermission
    {
        public int UserId { get; set; }
        public int CategoryId { get; set; }
        public bool ReadAccess { get; set; }
        public bool WriteAccess { get; set; }

        public virtual OsCategory Category { get; set; }
        public virtual User User { get; set; }
    }
}

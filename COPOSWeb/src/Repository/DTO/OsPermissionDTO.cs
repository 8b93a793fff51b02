/*
 * Carries one user's read and write access to one category. The second constructor copies all four
 * fields from an OsPermission entity; the empty one leaves them at their defaults.
 */
namespace COPOSWeb.Repository.DTO
{
    public class OsPermissionDTO
    {
        public int UserId { get; set; }
        public int CategoryId { get; set; }
        public bool ReadAccess { get; set; }
        public bool WriteAccess { get; set; }

        public OsPermissionDTO()
        { }

        public OsPermissionDTO(OsPermission osPermission)
        {
            UserId = osPermission.UserId;
            CategoryId = osPermission.CategoryId;
            ReadAccess = osPermission.ReadAccess;
            WriteAccess = osPermission.WriteAccess;
        }
    }
}

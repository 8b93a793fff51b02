/*
 * Copy of one user's access flags for a single part, keeping the read, write and no-access flags
 * as nullable values instead of reading null as false. The copying constructor needs a non-null
 * source.
 */
namespace COPOSWeb.Repository.DTO
{
    public class UserPermissionDTO
    {
        public UserPermissionDTO() { }
        public UserPermissionDTO(UserPermission userPermission) { 
            PartId = userPermission.PartId;
            UserId = userPermission.UserId;
            ReadAccess = userPermission.ReadAccess;
            WriteAccess = userPermission.WriteAccess;
            NoAccess = userPermission.NoAccess;
        }
        public int PartId { get; set; }
        public int UserId { get; set; }
        public bool? ReadAccess { get; set; }
        public bool? WriteAccess { get; set; }
        public bool? NoAccess { get; set; }
    }
}

/*
 * Per-user work plan read and write flags held as plain, non-nullable booleans.
 */
namespace COPOSWeb.Repository.DTO
{
    public class WorkPlanPermissionsDTO
    {
        public int UserId { get; set; }
        public bool WorkPlanReadAccess { get; set; }
        public bool WorkPlanWriteAccess { get; set; }
    }
}

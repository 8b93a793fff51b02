/*
 * One work type with flags for whether the agency has it, whether the user has it, and whether it
 * is enabled.
 */
namespace COPOSWeb.Repository.DTO
{
    public class WorkTypeDTO
    {
        public int WorkTypeId { get; set; }
        public string? Name { get; set; }
        public bool AgencyHasWorkType { get; set; }
        public bool UserHasWorkType { get; set; }
        public bool Enabled { get; set; }
    }
}

/*
 * Identifies a group by id, with integer type and arithmetic operator codes.
 */
namespace COPOSWeb.Repository.DTO
{
    public class GroupDTO
    {
        public int GroupId { get; set; }
        public int GroupType { get; set; }
        public int ArithmeticOperator { get; set; }
    }
}

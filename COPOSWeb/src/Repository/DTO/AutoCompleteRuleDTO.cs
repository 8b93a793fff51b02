/*
 * Describes one auto-complete rule in a section: two groups joined by an integer Operator code,
 * ranked by Order.
 */
namespace COPOSWeb.Repository.DTO
{
    public class AutoCompleteRuleDTO
    {
        public int AutoCompleteId { get; set; }
        public int Operator { get; set; }
        public int SectionId { get; set; }
        public int Order { get; set; }
        public GroupDTO LeftGroup { get; set; }
        public GroupDTO RightGroup { get; set; }
    }
}

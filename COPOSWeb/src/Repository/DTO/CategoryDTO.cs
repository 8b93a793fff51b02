/*
 * Carries a category's name and help text with the id of its goal.
 */
namespace COPOSWeb.Repository.DTO
{
    public class CategoryDTO
    {
        public int CategoryId { get; set; }
        public string? CategoryName { get; set; }
        public string? HelpText { get; set; }
        public int GoalId { get; set; }
    }
}

/*
 * Pairs a goal id with its optional text.
 */
namespace COPOSWeb.Repository.DTO
{
    public class GoalDTO
    {
        public int GoalId { get; set; }
        public string? GoalText { get; set; }
    }
}

/*
 * Request payload answering one budget item within a work plan allocation, with optional other
 * text.
 */
namespace COPOSWeb.Repository.DTO
{
    public class UpdateBudgetItemDTO
    {
        public int BudgetItemId { get; set; }
        public int WorkPlanAllocationId { get; set; }
        public int Answer { get; set; }
        public string? OtherText { get; set; }
    }
}

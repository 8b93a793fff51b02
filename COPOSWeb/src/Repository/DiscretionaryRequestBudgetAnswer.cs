/*
 * Pairs a discretionary request with a budget item, holding an integer answer and optional
 * OtherText.
 */
namespace COPOSWeb.Repository;

public partial class DiscretionaryRequestBudgetAnswer
{
    public int Id { get; set; }

    public int BudgetItemId { get; set; }

    public int DiscretionaryRequestId { get; set; }

    public int Answer { get; set; }

    public string OtherText { get; set; }
}

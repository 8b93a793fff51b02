/*
 * Status list of production plans. Each entry records whether its budget is complete and whether
 * submission is available; when it is not, the entry gives a reason and lists the incomplete
 * section names.
 */
namespace COPOSWeb.Repository.ViewModel;

public class ProductionPlansStatusViewModel
{
    public List<ProductionPlanStatusViewModel> ProductionPlans { get; set; }
}

public class ProductionPlanStatusViewModel
{
    public int Id { get; set; }
    public string Name { get; set; }
    public bool BudgetComplete { get; set; }
    public bool SubmissionAvailable { get; set; }
    public string SubmissionUnavailableReason { get; set; }
    public List<string> IncompleteSections { get; set; }
}

/*
 * Manages WAP budgets on production plans, including the discretionary variants of saving budget
 * info and items. Callers can submit, comment on, process or send back a budget, and build review
 * and status views. Most members take the agency id and the acting User and return
 * WapBudgetViewModel. Two members work on a discretionary request alone, consolidating its answers
 * and applying processed answers to the budget, and report the outcome as a bool.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel;
using COPOSWeb.Repository.ViewModel.WorkPlan;

namespace COPOSWeb.Repository.Interface;

public interface IProductionPlanService
{
    public WapBudgetViewModel GetWapBudgetViewModelForDiscretionaryRequest(int discretionaryRequestId, User user);
    /// <summary>
    /// Both discretionaryRequestId and allocationId are nullable, so the view can be built without
    /// either.
    /// </summary>
    public WapBudgetViewModel GetWapBudgetViewModel(int productionPlanId, int agencyId, int? discretionaryRequestId, int? allocationId, User user);
    public WapBudgetViewModel SaveWapBudgetInfo(SaveWapBudgetInfoDTO saveWapBudgetInfo, int agencyId, User user);
    public WapBudgetViewModel SaveWapBudgetInfoDiscretionary(SaveWapBudgetInfoDTO saveWapBudgetInfo, int agencyId, User user);
    public WapBudgetViewModel SaveWapBudgetItem(SaveWapBudgetItemDTO saveWapBudgetItem, int agencyId, User user);
    public WapBudgetViewModel SaveWapBudgetItemDiscretionary(SaveWapBudgetItemDTO saveWapBudgetItem, int agencyId, User user);
    public WapBudgetViewModel SaveWapBudget(SaveWapBudgetDTO saveWapBudget, int agencyId, User user);
    /// <summary>
    /// Takes no User, unlike the other budget members.
    /// </summary>
    public ProductionPlansStatusViewModel GetProductionPlansStatusViewModel(int reportId, int agencyId);
    public bool SubmitWapBudget(int productionPlanId, int agencyId, User user);
    public WapBudgetViewModel SaveWapBudgetComments(SaveWapBudgetCommentsDTO saveWapBudgetComments, int agencyId, User user);
    public WapBudgetViewModel ProcessWapBudget(int productionPlanId, int agencyId, User user);
    public WapBudgetViewModel SendBackWapBudget(int productionPlanId, int agencyId, User user);
    public ReviewAgencyWorkPlansViewModel GetReviewProductionPlansViewModel(int productionPlanId, User user);
    /// <summary>
    /// This member and the next take only the discretionary request id and return a bool.
    /// </summary>
    public bool ConsolidateWapBudgetOtherAnswers(int discretionaryRequestId);
    public bool ApplyProcessedDiscretionaryRequestAnswersToBudget(int discretionaryRequestId);

}

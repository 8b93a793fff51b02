using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Views.Shared.Components.WapBudget;

/// <summary>
/// The WAP production-plan budget table; its script loads the budget with initializeWapBudget and
/// keeps it in budgetModel.
/// </summary>
public class WapBudgetViewComponent : ViewComponent
{
    public IViewComponentResult Invoke()
    {
        return View();
    }
}

using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Views.Shared.Components.WorkPlanSendBackForm;

/// <summary>
/// The reviewer's comments, send-back and process controls under a work plan section. In the
/// amendments view the comments are only shown.
/// </summary>
public class WorkPlanSendBackFormViewComponent : ViewComponent
{
    public IViewComponentResult Invoke(bool isAmendmentsView)
    {
        return View(isAmendmentsView);
    }
}

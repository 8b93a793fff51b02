using COPOSWeb.Repository.ViewModel.DiscretionaryRequest;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Views.Shared.Components.DiscretionaryRequest;

/// <summary>
/// The form of one discretionary (additional funding) request; its script loads the request the
/// page picks with renderDiscretionaryRequest.
/// </summary>
public class DiscretionaryRequestViewComponent : ViewComponent
{
    public IViewComponentResult Invoke(DiscretionaryRequestViewModel discretionaryRequestViewModel)
    {
        return View(discretionaryRequestViewModel);
    }
}

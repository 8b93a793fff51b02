/*
 * A view component whose Invoke renders the partial view named "BannerMessage" with no model
 * passed.
 */
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Views.Shared.Components.BannerMessage;

public class BannerMessageViewComponent : ViewComponent
{
    public IViewComponentResult Invoke()
    {
        return View(viewName: "BannerMessage");
    }
}

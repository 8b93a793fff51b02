/*
 * Serves the login, logout and system access request pages, each rendering its view by convention
 * with no model and no filters.
 */
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    /// <summary>
    /// Pages open to anyone.
    /// </summary>
    public partial class PublicController : Controller
    {
        public IActionResult Login()
        {
            return View();
        }

        public IActionResult Logout()
        {
            return View();
        }

        public IActionResult RequestSystemAccess()
        {
            return View();
        }
    }
}

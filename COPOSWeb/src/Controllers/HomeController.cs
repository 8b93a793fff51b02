/*
 * Renders the Index, Privacy and Error MVC views by action name, and only Error passes a model.
 */
using COPOSWeb.Models;
using Microsoft.AspNetCore.Mvc;
using System.Diagnostics;

namespace COPOSWeb.Controllers
{
    public class HomeController : Controller
    {
        private readonly ILogger<HomeController> _logger;

        public HomeController(ILogger<HomeController> logger)
        {
            _logger = logger;
        }

        public IActionResult Index()
        {
            return View();
        }

        public IActionResult Privacy()
        {
            return View();
        }

        /// <summary>
        /// Caching is switched off so each error page shows its own request id. The current
        /// Activity id is used, and HttpContext.TraceIdentifier is the fallback when no Activity is
        /// running.
        /// </summary>
        [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
        public IActionResult Error()
        {
            return View(new ErrorViewModel { RequestId = Activity.Current?.Id ?? HttpContext.TraceIdentifier });
        }
    }
}

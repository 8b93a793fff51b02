using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    public partial class PublicController : Controller
    {
        /// <summary>
        /// The letter paragraphs as one printable page, for the user signed in by the utoken cookie.
        /// </summary>
        public IActionResult MonitoringParagraphsList([FromServices] IAgencyMonitoringService agencyMonitoringService)
        {
            Guid.TryParse(Request.Cookies["utoken"], out Guid userLoginGuid);
            return View(agencyMonitoringService.GetMonitoringParagraphManagementViewModel(userLoginGuid));
        }
    }
}

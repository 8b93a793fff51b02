/*
 * Serves the dashboard view model for the cookie-identified user and saves user details from a
 * form, both through the dashboard service.
 */
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.Service;
using COPOSWeb.Repository.ViewModel.Dashboard;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class DashboardController : CoposBaseController
    {
        private readonly IDashboardService _dashboard;

        public DashboardController(IDashboardService dashboard, COPOSWebContext context) : base(context)
        {
            _dashboard = dashboard;
        }

        /// <summary>
        /// After the service filter runs, the cookie user is passed on together with agencyId and
        /// isMasquerading exactly as the client sent them in the query.
        /// </summary>
        [HttpGet("GetDashboardViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetDashboardViewModel(int reportId, int? agencyId, bool isMasquerading)
        {
            var loggedInUser = GetLoggedInUser();
            var dashboard = _dashboard.GetDashboardViewModel(reportId, agencyId, isMasquerading, loggedInUser);
            return Ok(dashboard);
        }

        /// <summary>
        /// Identifies the user by the posted userLoginGuid rather than the cookie, has no service
        /// filter, and returns an empty 200 once the service call completes.
        /// </summary>
        [HttpPost("UpdateUserInfo")]
        public IActionResult UpdateUserInfo([FromForm] UserDTO user, [FromForm] Guid userLoginGuid)
        {
            _dashboard.UpdateUserInfo(user, userLoginGuid);
            return Ok();
        }
    }
}

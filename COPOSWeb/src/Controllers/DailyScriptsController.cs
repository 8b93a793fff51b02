/*
 * Starts maintenance scripts through IDailyScriptService under api/DailyScripts. RunDailyScripts
 * maps the service's UnauthorizedAccessException to 401 and leaves any other exception uncaught.
 * QciEndDateNotificationScript carries the authentication filter and runs only for a logged-in
 * system administrator.
 */
using COPOSWeb.Repository;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class DailyScriptsController : CoposBaseController
    {
        private readonly IDailyScriptService _dailyScriptService;

        public DailyScriptsController(COPOSWebContext context, IDailyScriptService dailyScriptService) : base(context)
        {
            _dailyScriptService = dailyScriptService;
        }

        /// <summary>
        /// Called by the scheduler, without a login: the access string lets it in.
        /// </summary>
        [HttpPost("RunDailyScripts")]
        public IActionResult RunDailyScripts([FromForm] string accessString)
        {
            // The controller never inspects the access string itself; it returns 200 only when the
            // service call completes without throwing.
            try
            {
                _dailyScriptService.RunDailyScripts(accessString);
            }
            catch (UnauthorizedAccessException)
            {
                return Unauthorized();
            }
            return Ok();
        }

        [HttpPost("QciEndDateNotificationScript")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult QciEndDateNotificationScript()
        {
            if (!GetLoggedInUser().IsUserType(Enums.UserTypeEnum.SystemAdministrator)) return Unauthorized();
            _dailyScriptService.QciEndDateNotificationScript();
            return Ok();
        }
    }
}

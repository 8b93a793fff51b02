/*
 * Serves the alert tables as JSON under api/Alerts, with CustomAuthenticationFilter placed on each
 * action rather than on the class. The four table endpoints differ only in which IAlertService
 * method they pass to _GetAlertTable. That helper adds the selected work type and the logged-in
 * user, and returns 400 when no work type is selected. The view model and the two flag setters use
 * only the user's Guid and no work type.
 */
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    /// <summary>
    /// The alerts page: which tables it shows, the tables of the selected work type, and working or
    /// hiding one alert.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class AlertsController : CoposBaseController
    {
        private readonly IAlertService _alertService;

        public AlertsController(IAlertService alertService, COPOSWebContext context) : base(context)
        {
            _alertService = alertService;
        }

        /// <summary>
        /// agencyId is optional and comes from the query string; null is passed through as is.
        /// </summary>
        [HttpGet("GetAlertsViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetAlertsViewModel(int? agencyId)
        {
            return Ok(_alertService.GetAlertsViewModel(agencyId, GetLoggedInUserGuid().Value));
        }

        [HttpPost("GetNewestAlerts")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetNewestAlerts([FromForm] GetAlertsDTO getAlerts) => _GetAlertTable(getAlerts, _alertService.GetNewestAlerts);

        [HttpPost("GetActiveAlerts")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetActiveAlerts([FromForm] GetAlertsDTO getAlerts) => _GetAlertTable(getAlerts, _alertService.GetActiveAlerts);

        [HttpPost("GetHiddenAlerts")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetHiddenAlerts([FromForm] GetAlertsDTO getAlerts) => _GetAlertTable(getAlerts, _alertService.GetHiddenAlerts);

        [HttpPost("GetWorkedAlerts")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetWorkedAlerts([FromForm] GetAlertsDTO getAlerts) => _GetAlertTable(getAlerts, _alertService.GetWorkedAlerts);

        /// <summary>
        /// getTable is one of the service's table methods and takes the DTO, user and work type id
        /// in that order. The object it returns is serialized unchanged. For example,
        /// GetActiveAlerts with no work type selected returns BadRequest without calling the
        /// service.
        /// </summary>
        private IActionResult _GetAlertTable(GetAlertsDTO getAlerts, Func<GetAlertsDTO, User, int, object> getTable)
        {
            int? workTypeId = GetSelectedWorkTypeId();
            if (!workTypeId.HasValue) return BadRequest();

            return Ok(getTable(getAlerts, GetLoggedInUser(), workTypeId.Value));
        }

        /// <summary>
        /// The flag is sent explicitly, so one endpoint both marks and unmarks an alert as worked;
        /// SetAlertHidden works the same way for hiding.
        /// </summary>
        [HttpPost("SetAlertWorked")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SetAlertWorked([FromForm] int alertId, [FromForm] bool worked)
        {
            _alertService.SetAlertWorked(alertId, worked, GetLoggedInUserGuid().Value);
            return Ok();
        }

        [HttpPost("SetAlertHidden")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SetAlertHidden([FromForm] int alertId, [FromForm] bool hidden)
        {
            _alertService.SetAlertHidden(alertId, hidden, GetLoggedInUserGuid().Value);
            return Ok();
        }
    }
}

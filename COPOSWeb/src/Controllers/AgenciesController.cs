/*
 * Exposes an authenticated API call that lists agencies for masquerading on a report. It uses the
 * base controller's helpers to get the current user and the selected work type.
 */
using COPOSWeb.Repository;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class AgenciesController : CoposBaseController
    {
        private readonly IAgencyService _agencyService;

        public AgenciesController(IAgencyService agencyService, COPOSWebContext context) : base(context)
        {
            _agencyService = agencyService;
        }

        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        [HttpGet("GetAgenciesForMasquerade/{reportId}")]
        public IActionResult GetAgenciesForMasquerade(int reportId, bool includeAllDisposed, bool ignoreWorkType)
        {
            User loggedInUser = GetLoggedInUser();
            if (loggedInUser == null)
            {
                // With no logged-in user the caller gets 200 with an empty body, not an error
                // status.
                return Ok();
            }

            // The work type id is unwrapped with .Value, so a request with no selected work type
            // fails here and never reaches the service.
            var wtId = GetSelectedWorkTypeId();
            var list = _agencyService.GetAgenciesForMasquerade(reportId, wtId.Value, includeAllDisposed, ignoreWorkType, loggedInUser);
            return Ok(list);
        }
    }
}

/*
 * Exposes the organizational standards service as a JSON API for the agency standards page and its
 * transaction log. Each action works out the agency, takes the logged-in user's login GUID and
 * passes both to IOsReportService, then returns the service's result. When a request gives no
 * agency, the agency falls back to GetSelectedAgencyIdOrLoggedInUserAgencyId for the logged-in
 * user. Every action carries CustomAuthenticationFilter and reads GetLoggedInUserGuid().Value with
 * no null check. Two actions turn service exceptions into HTTP errors: submission maps
 * InvalidOperationException to 400, and feedback maps UnauthorizedAccessException to 403; any
 * other exception propagates.
 */
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    /// <summary>
    /// The agency's standards page (/Auth/OrganizationalStandards) and the standards transaction
    /// log (/Admin/OsTransactionLog). The agency is the one chosen in the cookies.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class OsReportController : CoposBaseController
    {
        private readonly IOsReportService _osReportService;

        public OsReportController(IOsReportService osReportService, COPOSWebContext context) : base(context)
        {
            _osReportService = osReportService;
        }

        [HttpGet("GetOsReportViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetOsReportViewModel(int? agencyId)
        {
            return Ok(_osReportService.GetOsReportViewModel(agencyId ?? GetSelectedAgencyIdOrLoggedInUserAgencyId(GetLoggedInUser()), GetLoggedInUserGuid().Value));
        }

        [HttpPost("SaveStandard")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveStandard([FromBody] SaveStandardDTO saveStandard)
        {
            // The ??= fills AgencyId only when the body left it null, so an agency sent in the
            // body reaches the service unchanged.
            saveStandard.AgencyId ??= GetSelectedAgencyIdOrLoggedInUserAgencyId(GetLoggedInUser());
            return Ok(_osReportService.SaveStandard(saveStandard, GetLoggedInUserGuid().Value));
        }

        [HttpPost("SubmitStandardToExecutiveDirector")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SubmitStandardToExecutiveDirector([FromForm] int? agencyId, [FromForm] int standardId)
        {
            try
            {
                // Submission returns no data; success is signalled only by the empty 200 below.
                _osReportService.SubmitStandardToExecutiveDirector(agencyId ?? GetSelectedAgencyIdOrLoggedInUserAgencyId(GetLoggedInUser()), standardId, GetLoggedInUserGuid().Value);
            }
            catch (InvalidOperationException ex)
            {
                // The service's exception message becomes the 400 body text, so the page can show
                // the reason submission was refused.
                return BadRequest(ex.Message);
            }
            return Ok();
        }

        [HttpPost("SendStandardFeedback")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SendStandardFeedback([FromBody] SendStandardFeedbackDTO sendStandardFeedback)
        {
            try
            {
                return Ok(_osReportService.SendStandardFeedback(sendStandardFeedback, GetLoggedInUserGuid().Value));
            }
            catch (UnauthorizedAccessException)
            {
                // A bare 403 with no message; the exception text is not passed back.
                return StatusCode(StatusCodes.Status403Forbidden);
            }
        }

        [HttpPost("UpdateOsAlertTimeFrame")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult UpdateOsAlertTimeFrame([FromBody] UpdateOsAlertTimeFrameDTO updateOsAlertTimeFrame)
        {
            // No agency fallback here; the DTO goes to the service exactly as posted.
            return Ok(_osReportService.UpdateOsAlertTimeFrame(updateOsAlertTimeFrame, GetLoggedInUserGuid().Value));
        }

        [HttpGet("GetOsHistoryViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetOsHistoryViewModel(int? agencyId, DateTime? selectedDate)
        {
            // A null selectedDate is forwarded as null; the service decides which point in history
            // that shows.
            return Ok(_osReportService.GetOsHistoryViewModel(agencyId ?? GetSelectedAgencyIdOrLoggedInUserAgencyId(GetLoggedInUser()), selectedDate, GetLoggedInUserGuid().Value));
        }

        [HttpGet("GetOsTransactionLogViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetOsTransactionLogViewModel(int? agencyId, int? standardId)
        {
            // A null standardId is forwarded as is, alongside the resolved agency.
            return Ok(_osReportService.GetOsTransactionLogViewModel(agencyId ?? GetSelectedAgencyIdOrLoggedInUserAgencyId(GetLoggedInUser()), standardId, GetLoggedInUserGuid().Value));
        }
    }
}

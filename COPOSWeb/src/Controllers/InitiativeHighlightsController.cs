/*
 * Exposes initiative highlight and dashboard data under api/InitiativeHighlights as thin
 * pass-throughs to IInitiativeHighlightsService. Every action takes a report id and the caller's
 * login GUID as request values and forwards them unchanged. The controller derives from
 * ControllerBase and applies no authentication filter or role check of its own.
 */
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class InitiativeHighlightsController : ControllerBase
    {
        private readonly IInitiativeHighlightsService _initiativeHighlightsService;

        public InitiativeHighlightsController(IInitiativeHighlightsService initiativeHighlightsService)
        {
            _initiativeHighlightsService = initiativeHighlightsService;
        }

        [HttpGet("GetInitiativeHighlightsViewModel")]
        public IActionResult GetInitiativeHighlightsViewModel(int reportId, Guid userLoginGuid)
        {
            var initiativeHighlightsViewModel = _initiativeHighlightsService.GetInitiativeHighlightsViewModel(reportId, userLoginGuid);
            return Ok(initiativeHighlightsViewModel);
        }

        /// <summary>
        /// The service is asked to email the workbook and the response is an empty 200, so no
        /// result from the service reaches the client.
        /// </summary>
        [HttpGet("EmailExcelFile")]
        public IActionResult EmailExcelFile(int reportId, Guid userLoginGuid)
        {
            _initiativeHighlightsService.EmailExcelFile(reportId, userLoginGuid);
            return Ok();
        }

        /// <summary>
        /// Both values come from form fields. The bytes the service returns are sent with the
        /// spreadsheetml content type, which is the MIME type of .xlsx workbooks.
        /// </summary>
        [HttpPost("DownloadExcelFile")]
        public IActionResult DownloadExcelFile([FromForm] int reportId, [FromForm] Guid userLoginGuid)
        {
            var result = _initiativeHighlightsService.DownloadExcelFile(reportId, userLoginGuid);
            return File(result, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "");
        }

        [HttpGet("GetInitiativeDashboardViewModel")]
        public IActionResult GetInitiativeDashboardViewModel(int reportId, Guid userLoginGuid)
        {
            var initiativeDashboardViewModel = _initiativeHighlightsService.GetInitiativeDashboardViewModel(reportId, userLoginGuid);
            return Ok(initiativeDashboardViewModel);
        }
    }
}

/*
 * Exposes initiative management for a report under api/InitiativeManagement, forwarding each
 * request to IInitiativeManagementService. Reads take their values from the query string, while
 * every write is posted as form fields. Each call identifies the caller by a login GUID sent with
 * the request. Initiative details are saved through two endpoints. AutoSaveInitiativeDetails posts
 * the full InitiativeDTO and returns a details view model. SaveInitiativeDetails posts only the
 * initiative and report ids and returns whatever the service yields.
 */
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.DTO;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class InitiativeManagementController : ControllerBase
    {
        private readonly IInitiativeManagementService _initiativeManagementService;

        public InitiativeManagementController(IInitiativeManagementService initiativeManagementService)
        {
            _initiativeManagementService = initiativeManagementService;
        }

        [HttpGet("GetInitiativeManagementViewModel")]
        public IActionResult GetInitiativeManagementViewModel(int reportId, int? agencyId, Guid userLoginGuid)
        {
            var initiativeManagementViewModel = _initiativeManagementService.GetInitiativeManagementViewModel(reportId, agencyId, userLoginGuid);
            return Ok(initiativeManagementViewModel);
        }

        [HttpGet("GetInitiativeDetailsViewModel")]
        public IActionResult GetInitiativeDetailsViewModel(int initiativeId, int reportId, Guid userLoginGuid)
        {
            // The constant false is passed as the service's third argument, so this endpoint never
            // sets that flag.
            var initiativeDetailsViewModel = _initiativeManagementService.GetInitiativeDetailsViewModel(initiativeId, reportId, false, userLoginGuid);
            return Ok(initiativeDetailsViewModel);
        }

        [HttpPost("AutoSaveInitiativeDetails")]
        public IActionResult AutoSaveInitiativeDetails([FromForm] InitiativeDTO initiative, [FromForm] int reportId, [FromForm] Guid userLoginGuid)
        {
            var initiativeDetailsViewModel = _initiativeManagementService.AutoSaveInitiativeDetails(initiative, reportId, userLoginGuid);
            return Ok(initiativeDetailsViewModel);
        }

        [HttpPost("SaveInitiativeDetails")]
        public IActionResult SaveInitiativeDetails([FromForm] int initiativeId, [FromForm] int reportId, [FromForm] Guid userLoginGuid)
        {
            var initiativeForReport = _initiativeManagementService.SaveInitiativeDetails(initiativeId, reportId, userLoginGuid);
            return Ok(initiativeForReport);
        }

        /// <summary>
        /// The posted nonReportable flag is forwarded as is, so this one endpoint both sets and
        /// clears the state.
        /// </summary>
        [HttpPost("SetInitiativeNonReportable")]
        public IActionResult SetInitiativeNonReportable([FromForm] int initiativeId, [FromForm] int reportId, [FromForm] bool nonReportable, [FromForm] Guid userLoginGuid)
        {
            _initiativeManagementService.SetInitiativeNonReportable(initiativeId, reportId, nonReportable, userLoginGuid);
            return Ok();
        }

        /// <summary>
        /// As with the non-reportable endpoint, the posted disposed flag decides whether the state
        /// is set or cleared.
        /// </summary>
        [HttpPost("SetInitiativeDisposed")]
        public IActionResult SetInitiativeDisposed([FromForm] int initiativeId, [FromForm] int reportId, [FromForm] bool disposed, [FromForm] Guid userLoginGuid)
        {
            _initiativeManagementService.SetInitiativeDisposed(initiativeId, reportId, disposed, userLoginGuid);
            return Ok();
        }
    }
}

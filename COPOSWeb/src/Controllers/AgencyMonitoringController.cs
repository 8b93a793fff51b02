/*
 * Acts as a thin API layer over IAgencyMonitoringService. Each action is a POST that binds its
 * inputs and a userLoginGuid from form fields, passes them to the matching service method and
 * returns the result. Besides the injected service the controller holds no state, and it checks
 * nothing itself before calling the service. The actions return 200 with the service's result,
 * except DownloadAgencyMonitoringLetter, which streams a Word document.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class AgencyMonitoringController : ControllerBase
    {
        private readonly IAgencyMonitoringService _agencyMonitoringService;

        public AgencyMonitoringController(IAgencyMonitoringService agencyMonitoringService)
        {
            _agencyMonitoringService = agencyMonitoringService;
        }

        [HttpPost("GetAgencyMonitoringViewModel")]
        public IActionResult GetAgencyMonitoringViewModel([FromForm] GetAgencyMonitoringDetailsDTO getAgencyMonitoringDetails, [FromForm] Guid userLoginGuid)
        {
            // With the default output formatters a null result yields 204 No Content instead of
            // 200 with a body.
            var result = _agencyMonitoringService.GetAgencyMonitoringViewModel(getAgencyMonitoringDetails, userLoginGuid);
            return Ok(result);
        }

        [HttpPost("SaveAgencyMonitoringDetails")]
        public IActionResult SaveAgencyMonitoringDetails([FromForm] AgencyMonitoringDetailsDTO agencyMonitoringDetails, [FromForm] Guid userLoginGuid)
        {
            var result = _agencyMonitoringService.SaveAgencyMonitoringDetails(agencyMonitoringDetails, userLoginGuid);
            return Ok(result);
        }

        [HttpPost("GetAgencyMonitoringDashboardViewModel")]
        public IActionResult GetAgencyMonitoringDashboardViewModel([FromForm] GetAgencyMonitoringDashboardDTO getAgencyMonitoringDashboard, [FromForm] Guid userLoginGuid)
        {
            var result = _agencyMonitoringService.GetAgencyMonitoringDashboardViewModel(getAgencyMonitoringDashboard, userLoginGuid);
            return Ok(result);
        }

        [HttpPost("GetRiskAssessmentRange")]
        public IActionResult GetRiskAssessmentRange([FromForm] int reportId, [FromForm] Guid userLoginGuid)
        {
            var result = _agencyMonitoringService.GetRiskAssessmentRange(reportId, userLoginGuid);
            return Ok(result);
        }

        [HttpPost("SaveRiskAssessmentRange")]
        public IActionResult SaveRiskAssessmentRange([FromForm] RiskAssessmentRangeDTO riskAssessmentRange, [FromForm] Guid userLoginGuid)
        {
            var result = _agencyMonitoringService.SaveRiskAssessmentRange(riskAssessmentRange, userLoginGuid);
            return Ok(result);
        }

        [HttpPost("GetMonitoringParagraphManagementViewModel")]
        public IActionResult GetMonitoringParagraphManagementViewModel([FromForm] Guid userLoginGuid)
        {
            var result = _agencyMonitoringService.GetMonitoringParagraphManagementViewModel(userLoginGuid);
            return Ok(result);
        }

        [HttpPost("SaveMonitoringParagraph")]
        public IActionResult SaveMonitoringParagraph([FromForm] MonitoringParagraphDTO paragraph, [FromForm] Guid userLoginGuid)
        {
            var result = _agencyMonitoringService.SaveMonitoringParagraph(paragraph, userLoginGuid);
            return Ok(result);
        }

        [HttpPost("InsertMonitoringParagraph")]
        public IActionResult InsertMonitoringParagraph([FromForm] Guid userLoginGuid)
        {
            var result = _agencyMonitoringService.InsertMonitoringParagraph(userLoginGuid);
            return Ok(result);
        }

        [HttpPost("DeleteMonitoringParagraph")]
        public IActionResult DeleteMonitoringParagraph([FromForm] int id, [FromForm] Guid userLoginGuid)
        {
            var result = _agencyMonitoringService.DeleteMonitoringParagraph(id, userLoginGuid);
            return Ok(result);
        }

        [HttpPost("GetMonitoringLetterViewModel")]
        public IActionResult GetMonitoringLetterViewModel([FromForm] int? agencyId, [FromForm] int reportId, [FromForm] Guid userLoginGuid)
        {
            var result = _agencyMonitoringService.GetMonitoringLetterViewModel(agencyId, reportId, userLoginGuid);
            return Ok(result);
        }

        [HttpPost("SaveAgencyMonitoringLetter")]
        public IActionResult SaveAgencyMonitoringLetter([FromForm] AgencyMonitoringLetterDTO agencyMonitoringLetter, [FromForm] Guid userLoginGuid)
        {
            var result = _agencyMonitoringService.SaveAgencyMonitoringLetter(agencyMonitoringLetter, userLoginGuid);
            return Ok(result);
        }

        [HttpPost("DownloadAgencyMonitoringLetter")]
        public IActionResult DownloadAgencyMonitoringLetter([FromForm] int? agencyId, [FromForm] int reportId, [FromForm] string filename, [FromForm] Guid userLoginGuid)
        {
            FileStream downloadFile = _agencyMonitoringService.DownloadAgencyMonitoringLetter(agencyId, reportId, filename, userLoginGuid);
            return File(downloadFile, "application/vnd.openxmlformats-officedocument.wordprocessingml.document", filename);
        }
    }
}

/*
 * Exposes report section and initiative operations as form-posted HTTP endpoints. Each one hands
 * its bound form fields and the caller's login GUID straight to the injected report section
 * service and wraps the result in a 200 response. No state is kept between requests beyond the
 * service reference. No action checks its input itself, so validation and authorization rest with
 * the service.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    /// <summary>
    /// The route token resolves to the class name minus "Controller", so an action here is reached
    /// at a path such as api/ReportSection/SaveSection.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class ReportSectionController(IReportSectionService reportSectionService) : ControllerBase
    {
        private readonly IReportSectionService _reportSectionService = reportSectionService;

        /// <summary>
        /// Every action is a POST bound with FromForm, so the client must send form fields, not a
        /// JSON body; the DTO and the GUID are both read from the same form.
        /// </summary>
        [HttpPost("GetReportSectionViewModel")]
        public IActionResult GetReportSectionViewModel([FromForm] ReportSectionParamsDTO reportSectionParams, [FromForm] Guid userLoginGuid) => Ok(_reportSectionService.GetReportSectionViewModel(reportSectionParams, forRenderingReport: true, userLoginGuid));

        [HttpPost("GetReportPartViewModel")]
        public IActionResult GetReportPartViewModel([FromForm] ReportSectionParamsDTO reportSectionParams, [FromForm] Guid userLoginGuid) => Ok(_reportSectionService.GetReportPartViewModel(reportSectionParams, userLoginGuid));

        [HttpPost("GetFullReportViewModel")]
        public IActionResult GetFullReportViewModel([FromForm] ReportSectionParamsDTO reportSectionParams, [FromForm] Guid userLoginGuid) => Ok(_reportSectionService.GetFullReportViewModel(reportSectionParams, userLoginGuid));

        [HttpPost("SaveSectionAnswer")]
        public IActionResult SaveSectionAnswer([FromForm] SaveSectionAnswerDTO saveSectionAnswer, [FromForm] Guid userLoginGuid) => Ok(_reportSectionService.SaveSectionAnswer(false, saveSectionAnswer, userLoginGuid));

        [HttpPost("SaveQuestionNote")]
        public IActionResult SaveQuestionNote([FromForm] SaveQuestionNoteDTO saveQuestionNoteDTO, [FromForm] Guid userLoginGuid) => Ok(_reportSectionService.SaveQuestionNote(saveQuestionNoteDTO, userLoginGuid));
        [HttpPost("SaveLivingWageDefinition")]
        public IActionResult SaveLivingWageDefinition([FromForm] SaveLivingWageDefinitionDTO saveLivingWageDefinitionDTO, [FromForm] Guid userLoginGuid) => Ok(_reportSectionService.SaveLivingWageDefinition(saveLivingWageDefinitionDTO, userLoginGuid));

        [HttpPost("SaveSection")]
        public IActionResult SaveSection([FromForm] SaveSectionDTO saveSectionDTO, [FromForm] Guid userLoginGuid) => Ok(_reportSectionService.SaveSection(saveSectionDTO, userLoginGuid));

        [HttpPost("SaveInitiativeAnswers")]
        public IActionResult SaveInitiativeAnswers([FromForm] int initiativeId, [FromForm] int reportId, [FromForm] InitiativeIndicatorDTO indicator, [FromForm] Guid userLoginGuid) => Ok(_reportSectionService.SaveInitiativeAnswers(initiativeId, reportId, indicator, userLoginGuid));

        [HttpPost("SaveInitiativeGeneralComments")]
        public IActionResult SaveInitiativeGeneralComments([FromForm] InitiativeGeneralCommentsDTO comments, [FromForm] Guid userLoginGuid) => Ok(_reportSectionService.SaveInitiativeGeneralComments(comments, userLoginGuid));

        [HttpPost("SaveInitiativeReport")]
        public IActionResult SaveInitiativeReport([FromForm] int initiativeId, [FromForm] int reportId, [FromForm] Guid userLoginGuid) => Ok(_reportSectionService.SaveInitiativeReport(initiativeId, reportId, userLoginGuid));

    }
}

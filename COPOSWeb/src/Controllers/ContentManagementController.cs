/*
 * Exposes the report content editor over HTTP. It reads the editor view models; saves, reorders
 * and deletes parts, sections, questions and headings; and returns view models for auto-complete,
 * validation rules, validation warnings and year-to-year settings. Each action passes its
 * arguments unchanged to the injected content management service and wraps the result in a 200
 * response, so all behaviour and any failure come from that service. The caller is identified by a
 * userLoginGuid argument in the query string or form rather than by a cookie. The class derives
 * from ControllerBase directly and has no authentication service filter.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.Service;

namespace COPOSWeb.Controllers
{
    /// <summary>
    /// Routes resolve to api/ContentManagement/{action name}. Because of ApiController, a form or
    /// query value that cannot be converted to its parameter type produces a 400 before the action
    /// runs.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class ContentManagementController : ControllerBase
    {
        private readonly IContentManagementService _contentManagementService;
        public ContentManagementController(IContentManagementService contentManagementService)
        {
            _contentManagementService = contentManagementService;
        }

        /// <summary>
        /// GET binds all three arguments from the query string. An absent value binds to its
        /// default (0, false, Guid.Empty) and still reaches the service, which decides what that
        /// means.
        /// </summary>
        [HttpGet("GetContentManagementViewModel")]
        public IActionResult GetContentManagementViewModel(int reportId, bool matrixSectionsOnly, Guid userLoginGuid)
        {
            return Ok(_contentManagementService.GetContentManagementViewModel(reportId, matrixSectionsOnly, userLoginGuid));
        }

        /// <summary>
        /// Form fields are bound onto PartDTO by name alongside userLoginGuid, and whatever the
        /// service returns becomes the 200 body.
        /// </summary>
        [HttpPost("SavePart")]
        public IActionResult SavePart([FromForm] PartDTO part, [FromForm] Guid userLoginGuid)
        {
            return Ok(_contentManagementService.SavePart(part, userLoginGuid));
        }

        /// <summary>
        /// direction is a free string passed straight through. Which values mean up or down, and
        /// what happens at the first or last position, is settled by the service; the same holds
        /// for MoveSection, MoveQuestion and MoveHeading.
        /// </summary>
        [HttpPost("MovePart")]
        public IActionResult MovePart([FromForm] int partId, [FromForm] string direction, [FromForm] Guid userLoginGuid)
        {
            return Ok(_contentManagementService.MovePart(partId, direction, userLoginGuid));
        }

        /// <summary>
        /// The action itself produces no status other than 200, so a refused or not-found delete
        /// can only be signalled inside the returned body or by an exception from the service.
        /// </summary>
        [HttpPost("DeletePart")]
        public IActionResult DeletePart([FromForm] int partId, [FromForm] Guid userLoginGuid)
        {
            return Ok(_contentManagementService.DeletePart(partId, userLoginGuid));
        }

        [HttpPost("SaveSection")]
        public IActionResult SaveSection([FromForm] SectionDTO section, [FromForm] Guid userLoginGuid)
        {
            return Ok(_contentManagementService.SaveSection(section, userLoginGuid));
        }

        [HttpPost("MoveSection")]
        public IActionResult MoveSection([FromForm] int sectionId, [FromForm] string direction, [FromForm] Guid userLoginGuid)
        {
            return Ok(_contentManagementService.MoveSection(sectionId, direction, userLoginGuid));
        }

        [HttpPost("DeleteSection")]
        public IActionResult DeleteSection([FromForm] int sectionId, [FromForm] Guid userLoginGuid)
        {
            return Ok(_contentManagementService.DeleteSection(sectionId, userLoginGuid));
        }

        [HttpPost("SaveQuestion")]
        public IActionResult SaveQuestion([FromForm] QuestionDTO question, [FromForm] Guid userLoginGuid)
        {
            return Ok(_contentManagementService.SaveQuestion(question, userLoginGuid));
        }

        [HttpPost("MoveQuestion")]
        public IActionResult MoveQuestion([FromForm] int questionId, [FromForm] string direction, [FromForm] Guid userLoginGuid)
        {
            return Ok(_contentManagementService.MoveQuestion(questionId, direction, userLoginGuid));
        }

        [HttpPost("DeleteQuestion")]
        public IActionResult DeleteQuestion([FromForm] int questionId, [FromForm] Guid userLoginGuid)
        {
            return Ok(_contentManagementService.DeleteQuestion(questionId, userLoginGuid));
        }

        [HttpPost("SaveHeading")]
        public IActionResult SaveHeading([FromForm] HeadingDTO heading, [FromForm] Guid userLoginGuid)
        {
            return Ok(_contentManagementService.SaveHeading(heading, userLoginGuid));
        }

        [HttpPost("MoveHeading")]
        public IActionResult MoveHeading([FromForm] int headingId, [FromForm] string direction, [FromForm] Guid userLoginGuid)
        {
            return Ok(_contentManagementService.MoveHeading(headingId, direction, userLoginGuid));
        }

        [HttpPost("DeleteHeading")]
        public IActionResult DeleteHeading([FromForm] int headingId, [FromForm] Guid userLoginGuid)
        {
            return Ok(_contentManagementService.DeleteHeading(headingId, userLoginGuid));
        }

        /// <summary>
        /// sectionId is nullable, so leaving it out of the query passes null to the service, while
        /// a missing reportId falls back to 0. The validation rule, validation warning and
        /// year-to-year actions below share this signature.
        /// </summary>
        [HttpGet("GetAutoCompleteManagementViewModel")]
        public IActionResult GetAutoCompleteManagementViewModel(int reportId, int? sectionId, Guid userLoginGuid)
        {
            return Ok(_contentManagementService.GetAutoCompleteManagementViewModel(reportId, sectionId, userLoginGuid));
        }

        [HttpGet("GetValidationRuleManagementViewModel")]
        public IActionResult GetValidationRuleManagementViewModel(int reportId, int? sectionId, Guid userLoginGuid)
        {
            return Ok(_contentManagementService.GetValidationRuleManagementViewModel(reportId, sectionId, userLoginGuid));
        }

        [HttpGet("GetValidationWarningManagementViewModel")]
        public IActionResult GetValidationWarningManagementViewModel(int reportId, int? sectionId, Guid userLoginGuid)
        {
            return Ok(_contentManagementService.GetValidationWarningManagementViewModel(reportId, sectionId, userLoginGuid));
        }

        [HttpGet("GetYearToYearManagementViewModel")]
        public IActionResult GetYearToYearManagementViewModel(int reportId, int? sectionId, Guid userLoginGuid)
        {
            return Ok(_contentManagementService.GetYearToYearManagementViewModel(reportId, sectionId, userLoginGuid));
        }
    }
}

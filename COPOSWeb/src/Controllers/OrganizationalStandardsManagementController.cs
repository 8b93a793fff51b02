/*
 * Handles the administrative standards and documentation type endpoints under
 * api/OrganizationalStandardsManagement. Every action sends its service call through _Run, which
 * wraps the result in Ok and turns an UnauthorizedAccessException from the service into 403. The
 * controller makes no role check of its own; a refusal reaches the client only when the service
 * throws that exception for the user Guid passed in.
 */
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.OrganizationalStandardsManagement;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    /// <summary>
    /// The administrators' standards pages: Admin/OrganizationalStandardsManagement,
    /// ManageDocumentationTypes and ManageStandardDocumentationTypes. Others are refused.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class OrganizationalStandardsManagementController : CoposBaseController
    {
        private readonly IOrganizationalStandardsManagementService _service;

        public OrganizationalStandardsManagementController(IOrganizationalStandardsManagementService service, COPOSWebContext context) : base(context)
        {
            _service = service;
        }

        [HttpGet("GetOrganizationalStandardsManagementViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetOrganizationalStandardsManagementViewModel() => _Run(() => _service.GetOrganizationalStandardsManagementViewModel(GetLoggedInUserGuid().Value));

        [HttpPost("SaveStandard")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveStandard([FromBody] StandardDTO standard) => _Run(() => _service.SaveStandard(standard, GetLoggedInUserGuid().Value));

        [HttpGet("GetDocumentationTypeManagementViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetDocumentationTypeManagementViewModel() => _Run(() => _service.GetDocumentationTypeManagementViewModel(GetLoggedInUserGuid().Value));

        [HttpPost("UpdateDocumentationType")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult UpdateDocumentationType([FromBody] UpdateDocumentationTypeDTO updateDocumentationType) => _Run(() => _service.UpdateDocumentationType(updateDocumentationType, GetLoggedInUserGuid().Value));

        /// <summary>
        /// This is the only action reading a form field; the others read a JSON body or take no
        /// input.
        /// </summary>
        [HttpPost("DeleteDocumentationType")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult DeleteDocumentationType([FromForm] int id) => _Run(() => _service.DeleteDocumentationType(id, GetLoggedInUserGuid().Value));

        [HttpPost("SaveStandardDocumentationTypes")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveStandardDocumentationTypes([FromBody] StandardDocumentationTypesViewModel standard) => _Run(() => _service.SaveStandardDocumentationTypes(standard, GetLoggedInUserGuid().Value));

        /// <summary>
        /// action is a lambda, so GetLoggedInUserGuid().Value also runs inside the try. Any
        /// exception other than UnauthorizedAccessException passes through uncaught. For example, a
        /// refused DeleteDocumentationType returns 403 with no body.
        /// </summary>
        private IActionResult _Run(Func<object> action)
        {
            try
            {
                return Ok(action());
            }
            catch (UnauthorizedAccessException)
            {
                return StatusCode(StatusCodes.Status403Forbidden);
            }
        }
    }
}

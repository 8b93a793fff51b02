/*
 * Organization management endpoints under api/OrganizationManagement. They are declared with a
 * primary constructor whose service argument is stored in a readonly field and whose context goes
 * to CoposBaseController. Each action carries CustomAuthenticationFilter and forwards to
 * IOrganizationManagementService. The two saves read JSON bodies, the logo upload reads a
 * multipart form, and dispose and restore take an agency id from the form.
 */
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class OrganizationManagementController(IOrganizationManagementService organizationManagementService, COPOSWebContext context) : CoposBaseController(context)
    {
        private readonly IOrganizationManagementService _organizationManagementService = organizationManagementService;

        [HttpGet("GetOrganizationManagementViewModel"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetOrganizationManagementViewModel(int? agencyId) => Ok(_organizationManagementService.GetOrganizationManagementViewModel(agencyId, GetLoggedInUserGuid().Value));

        /// <summary>
        /// SaveOrganization receives the full logged-in user, while SaveCounties receives only the
        /// Guid, though both bind the same AgencyDTO shape.
        /// </summary>
        [HttpPost("SaveOrganization"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveOrganization([FromBody] AgencyDTO agencyDTO) => Ok(_organizationManagementService.SaveOrganization(agencyDTO, GetLoggedInUser()));

        [HttpPost("SaveCounties"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveCounties([FromBody] AgencyDTO agency) => Ok(_organizationManagementService.SaveCounties(agency, GetLoggedInUserGuid().Value));

        /// <summary>
        /// logo has no [FromForm] but still binds from the request's form files, as IFormFile
        /// parameters do. The whole image is buffered in memory and passed as bytes with its
        /// original file name.
        /// </summary>
        [HttpPost("UploadLogo"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult UploadLogo([FromForm] int agencyId, IFormFile logo)
        {
            using var stream = new MemoryStream();
            logo.CopyTo(stream);
            _organizationManagementService.UploadLogo(agencyId, stream.ToArray(), logo.FileName, GetLoggedInUserGuid().Value);
            return Ok();
        }

        [HttpPost("DisposeOrganization"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult DisposeOrganization([FromForm] int agencyId)
        {
            _organizationManagementService.DisposeOrganization(agencyId, GetLoggedInUserGuid().Value);
            return Ok();
        }

        [HttpPost("RestoreOrganization"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult RestoreOrganization([FromForm] int agencyId)
        {
            _organizationManagementService.RestoreOrganization(agencyId, GetLoggedInUserGuid().Value);
            return Ok();
        }
    }
}

/*
 * Reads and edits the Cfda list under api/CfdaManagement, with the class-level
 * CustomAuthenticationFilter covering all four actions. Each action passes the logged-in user's
 * Guid with its input to ICfdaManagementService and returns whatever the service gives back. So
 * insert, update and the inactive toggle all return a result rather than an empty 200.
 */
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    [ServiceFilter(typeof(CustomAuthenticationFilter))]
    public class CfdaManagementController : CoposBaseController
    {
        private readonly ICfdaManagementService _cfdaManagementService;

        public CfdaManagementController(COPOSWebContext context, ICfdaManagementService cfdaManagementService) : base(context)
        {
            _cfdaManagementService = cfdaManagementService;
        }

        [HttpGet("GetCfdaManagementViewModel")]
        public IActionResult GetCfdaManagementViewModel() => Ok(_cfdaManagementService.GetCfdaManagementViewModel(GetLoggedInUserGuid().Value));

        /// <summary>
        /// Insert and update bind the same UpdateCfdaDTO from the form; which service method is
        /// called is the only difference between them.
        /// </summary>
        [HttpPost("InsertCfdaNumber")]
        public IActionResult InsertCfdaNumber([FromForm] UpdateCfdaDTO updateCfda) => Ok(_cfdaManagementService.InsertCfdaNumber(updateCfda, GetLoggedInUserGuid().Value));

        [HttpPost("UpdateCfdaNumber")]
        public IActionResult UpdateCfdaNumber([FromForm] UpdateCfdaDTO updateCfda) => Ok(_cfdaManagementService.UpdateCfdaNumber(updateCfda, GetLoggedInUserGuid().Value));

        /// <summary>
        /// The inactive value is explicit, so this one call both deactivates and reactivates an
        /// entry.
        /// </summary>
        [HttpPost("SetCfdaInactiveStatus")]
        public IActionResult SetCfdaInactiveStatus([FromForm] int cfdaId, [FromForm] bool inactive) => Ok(_cfdaManagementService.SetCfdaInactiveStatus(cfdaId, inactive, GetLoggedInUserGuid().Value));
    }
}

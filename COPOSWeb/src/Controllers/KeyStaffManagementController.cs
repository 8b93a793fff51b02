/*
 * Exposes key staff management under api/KeyStaffManagement through IKeyStaffManagementService.
 * Two ways of identifying the caller sit side by side. The management view model and SaveKeyStaff
 * take the user from the base controller, while the details, dispose and restore actions take a
 * login GUID from the request. Only the view-model action runs CustomAuthenticationFilter and
 * requires a selected work type.
 */
using COPOSWeb.Repository;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.DTO;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class KeyStaffManagementController : CoposBaseController
    {
        private readonly IKeyStaffManagementService _keyStaffManagementService;

        public KeyStaffManagementController(IKeyStaffManagementService keyStaffManagementService, COPOSWebContext context) : base(context)
        {
            _keyStaffManagementService = keyStaffManagementService;
        }

        [HttpGet("GetKeyStaffManagementViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetKeyStaffManagementViewModel(int? agencyId)
        {
            // The user is fetched before the work type check, but it is only used after that check
            // passes. Without a work type the response is 400.
            var user = GetLoggedInUser();
            int? workTypeId = GetSelectedWorkTypeId();
            if (!workTypeId.HasValue) return BadRequest();

            var keyStaffManagementViewModel = _keyStaffManagementService.GetKeyStaffManagementViewModel(agencyId, workTypeId.Value, user);
            return Ok(keyStaffManagementViewModel);
        }

        [HttpGet("GetKeyStaffDetailsViewModel")]
        public IActionResult GetKeyStaffDetailsViewModel(int keyStaffId, int? agencyId, Guid userLoginGuid)
        {
            var keyStaffDetailsViewModel = _keyStaffManagementService.GetKeyStaffDetailsViewModel(keyStaffId, agencyId, userLoginGuid);
            return Ok(keyStaffDetailsViewModel);
        }

        /// <summary>
        /// Dispose and restore are separate endpoints rather than one flag, and each takes the key
        /// staff id and login GUID from form fields.
        /// </summary>
        [HttpPost("DisposeKeyStaff")]
        public IActionResult DisposeKeyStaff([FromForm] int keyStaffId, [FromForm] Guid userLoginGuid)
        {
            _keyStaffManagementService.DisposeKeyStaff(keyStaffId, userLoginGuid);
            return Ok();
        }

        [HttpPost("RestoreKeyStaff")]
        public IActionResult RestoreKeyStaff([FromForm] int keyStaffId, [FromForm] Guid userLoginGuid)
        {
            _keyStaffManagementService.RestoreKeyStaff(keyStaffId, userLoginGuid);
            return Ok();
        }

        [HttpPost("SaveKeyStaff")]
        public IActionResult SaveKeyStaff([FromForm] KeyStaffDTO keyStaffDTO)
        {
            // The logged-in user, rather than a login GUID, is passed to the service together with
            // the posted DTO.
            var user = GetLoggedInUser();
            _keyStaffManagementService.SaveKeyStaff(keyStaffDTO, user);
            return Ok();
        }
    }
}

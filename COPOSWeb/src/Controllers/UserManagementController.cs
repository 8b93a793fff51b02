/*
 * Each action first checks through _IsAdministrator that the signed-in user outranks a plain user
 * and answers 401 if not. It then calls IUserManagementService with the signed-in user's GUID or
 * user object. Where the service needs a report, the selected report id from the base controller
 * is used, falling back to 0, or to the report on the posted DTO when saving. A null model from
 * the service turns into 401 or 404, depending on the action. Admin email recipients are gated by
 * a separate SystemAdministrator check.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    /// <summary>
    /// Agency users and access requests, for administrators (local, executive director, system).
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class UserManagementController : CoposBaseController
    {
        private readonly IUserManagementService _userManagementService;

        public UserManagementController(IUserManagementService userManagementService, COPOSWebContext context) : base(context)
        {
            _userManagementService = userManagementService;
        }

        [HttpGet("GetUserManagementViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetUserManagementViewModel(int? agencyId, string? usersSortField, string? usersSortDirection, string? disposedUsersSortField, string? disposedUsersSortDirection)
        {
            // The check runs on the user object while the service receives the GUID, so both
            // GetLoggedInUser and GetLoggedInUserGuid are consulted.
            if (!_IsAdministrator(GetLoggedInUser())) return Unauthorized();
            // With no report selected, the service gets report id 0. Both sort field and direction
            // pairs, one for the active user list and one for the disposed list, are passed
            // through as given.
            var model = _userManagementService.GetUserManagementViewModel(GetSelectedReportId() ?? 0, agencyId, usersSortField, usersSortDirection, disposedUsersSortField, disposedUsersSortDirection, GetLoggedInUserGuid().Value);
            return Ok(model);
        }

        [HttpGet("GetUserDetailsViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetUserDetailsViewModel(int userId)
        {
            var user = GetLoggedInUser();
            if (!_IsAdministrator(user)) return Unauthorized();
            var model = _userManagementService.GetUserDetailsViewModel(userId, GetSelectedReportId() ?? 0, user);
            // A null model from the service answers 401, not 404.
            return model == null ? Unauthorized() : Ok(model);
        }

        [HttpGet("GetUserDetailsWorkTypesViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetUserDetailsWorkTypesViewModel(int userId, int? agencyId, int userTypeId, string? keystoneGuid)
        {
            var user = GetLoggedInUser();
            if (!_IsAdministrator(user)) return Unauthorized();
            return Ok(_userManagementService.GetUserDetailsWorkTypesViewModel(userId, agencyId, userTypeId, keystoneGuid, user));
        }

        [HttpPost("SaveUser")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveUser([FromBody] UserDTO userDTO)
        {
            if (!_IsAdministrator(GetLoggedInUser())) return Unauthorized();
            // The selected report wins, and the DTO's ReportId applies only when none is selected;
            // for example, with no selection and a DTO carrying 12, the user is saved against
            // report 12.
            var model = _userManagementService.SaveUser(GetSelectedReportId() ?? userDTO.ReportId, userDTO, GetLoggedInUserGuid().Value);
            return model == null ? Unauthorized() : Ok(model);
        }

        [HttpPost("DisposeUser")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult DisposeUser([FromForm] int userId)
        {
            if (!_IsAdministrator(GetLoggedInUser())) return Unauthorized();
            _userManagementService.DisposeUser(userId, GetLoggedInUserGuid().Value);
            // DisposeUser and RestoreUser return an empty 200 once the service call returns.
            return Ok();
        }

        [HttpPost("RestoreUser")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult RestoreUser([FromForm] int userId)
        {
            if (!_IsAdministrator(GetLoggedInUser())) return Unauthorized();
            _userManagementService.RestoreUser(userId, GetLoggedInUserGuid().Value);
            return Ok();
        }

        [HttpPost("ApproveUser")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult ApproveUser([FromForm] string keystoneIduserGuid)
        {
            if (!_IsAdministrator(GetLoggedInUser())) return Unauthorized();
            var model = _userManagementService.ApproveUser(keystoneIduserGuid, GetSelectedReportId() ?? 0, GetLoggedInUserGuid().Value);
            // Unlike the detail and save actions, a null result here answers 404.
            return model == null ? NotFound() : Ok(model);
        }

        [HttpPost("DenyUser")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult DenyUser([FromForm] string keystoneIduserGuid)
        {
            if (!_IsAdministrator(GetLoggedInUser())) return Unauthorized();
            _userManagementService.DenyUser(keystoneIduserGuid, GetLoggedInUserGuid().Value);
            return Ok();
        }

        [HttpGet("GetAdminEmailUsers")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetAdminEmailUsers()
        {
            // Uses IsUserType with SystemAdministrator instead of the _IsAdministrator rank test
            // that every other action uses.
            if (!GetLoggedInUser().IsUserType(UserTypeEnum.SystemAdministrator)) return Unauthorized();
            return Ok(_userManagementService.GetAdminEmailUsers(GetLoggedInUserGuid().Value));
        }

        private static bool _IsAdministrator(User user)
        {
            // Passes any user whose type HasHigherPermissionsThan ranks above UserTypeEnum.User; a
            // plain user fails every action gated by this check.
            return user.HasHigherPermissionsThan(UserTypeEnum.User);
        }
    }
}

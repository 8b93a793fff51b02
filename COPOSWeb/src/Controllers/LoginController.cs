/*
 * Handles sign-in, sign-out, masquerading and the access-request and user-agreement screens under
 * api/Login. The work is delegated to IUserLoginService, and session state is recorded in cookies
 * through the base controller's SetCookie and DeleteCookie. A successful login stores either the
 * session cookies, when COPOS access is approved, or only the Keystone GUID, which the
 * access-request endpoints take as input. Most later calls identify the session by a login GUID
 * the client sends. Only a system administrator can start masquerading, which is tracked by the
 * selectedAgencyId and isMasquerading cookies.
 */
using COPOSWeb.Repository;
using Microsoft.AspNetCore.Mvc;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class LoginController: CoposBaseController
    {
        private IUserLoginService _loginService;

        public LoginController(IUserLoginService loginService, COPOSWebContext context) : base(context)
        {
            _loginService = loginService;
        }

        [HttpPost("Login")]
        public IActionResult Login([FromForm] string username, [FromForm] string password, [FromForm] string browser)
        {
            // The result is returned whatever its outcome. Cookies are written only when
            // LoginSuccess is true, so a failed login writes none.
            var loginResult = _loginService.Login(username, password, browser);
            if(loginResult.LoginSuccess)
            {
                if (loginResult.CoposAccessApproved)
                {
                    // Values are written with ToString(), so any DateTime among them is formatted
                    // in the server's current culture. loginTime is the server's local clock, not
                    // UTC.
                    SetCookie("timeoutDate", loginResult.TimeoutDate.ToString());
                    SetCookie("expirationDate", loginResult.ExpirationDate.ToString());
                    SetCookie("loginTime", DateTime.Now.ToString());
                    SetCookie("utoken", loginResult.UserLoginGuid.ToString());
                    if (!loginResult.UserAgreementSigned)
                    {
                        // This cookie is written only when the user has not yet signed the
                        // agreement.
                        SetCookie("pendingUserAgreement", "true");
                    }
                }
                else
                {
                    // A user without COPOS access gets no session cookies, and only the Keystone
                    // GUID is stored.
                    SetCookie("keystoneGuid", loginResult.KeystoneGuid);
                }
            }

            return Ok(loginResult);
        }

        [HttpPost("StartMasquerade")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult StartMasquerade([FromQuery] int agencyId)
        {
            var user = GetLoggedInUser();
            if (!user.IsUserType(Enums.UserTypeEnum.SystemAdministrator)) return Unauthorized();
           
            SetCookie("selectedAgencyId", agencyId.ToString());
            SetCookie("isMasquerading", "true");

            return Ok();
        }

        [HttpPost("EndMasquerade")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult EndMasquerade()
        {
            // Ending a masquerade deletes the selected agency but sets isMasquerading to false
            // rather than deleting it. No role check is made here.
            DeleteCookie("selectedAgencyId");
            SetCookie("isMasquerading", "false");
            return Ok();
        }

        [HttpPost("Logout")]
        public IActionResult Logout([FromForm] Guid userLoginGuid)
        {
            var logoutResult = this._loginService.Logout(userLoginGuid);
            return Ok(logoutResult);
        }

        [HttpGet("GetEnvironmentName")]
        public IActionResult GetEnvironmentName()
        {
            string environmentName = _loginService.GetEnvironmentName();
            // Only the exact string PROD marks production, so any other name, including a
            // different letter case, stores false.
            SetCookie("isProductionEnvironment", environmentName == "PROD" ? "true" : "false");
            return Ok(environmentName);
        }

        [HttpGet("GetKeystoneResources")]
        public IActionResult GetKeystoneResources()
        {
            var resourceModel = _loginService.GetKeystoneResourcesViewModel();
            return Ok(resourceModel);
        }

        [HttpPost("UpdateActiveUserInfo")]
        public IActionResult UpdateActiveUserInfo([FromForm] ActiveUserInfoDTO activeUserInfo, [FromForm] Guid userLoginGuid)
        {
            // The timeout returned by the service replaces the timeoutDate cookie and is also sent
            // back in the response body.
            var timeoutDate = _loginService.UpdateActiveUserInfo(activeUserInfo, userLoginGuid);
            SetCookie("timeoutDate", timeoutDate.ToString());
            return Ok(timeoutDate);
        }

        [HttpGet("GetRequestSystemAccessViewModel")]
        public IActionResult GetRequestSystemAccessViewModel(string keystoneGuid)
        {
            var requestAccessViewModel = _loginService.GetRequestSystemAccessViewModel(keystoneGuid);
            return Ok(requestAccessViewModel);
        }

        [HttpGet("GetRequestSystemAccessWorkTypesViewModel")]
        public IActionResult GetRequestSystemAccessWorkTypesViewModel(int agencyId, string keystoneGuid)
        {
            var requestAccessWorkTypesViewModel = _loginService.GetRequestSystemAccessWorkTypesViewModel(agencyId, keystoneGuid);
            return Ok(requestAccessWorkTypesViewModel);
        }

        [HttpPost("RequestSystemAccess")]
        public IActionResult RequestSystemAccess([FromForm] RequestSystemAccessDTO requestSystemAccess)
        {
            return Ok(_loginService.RequestSystemAccess(requestSystemAccess));
        }

        [HttpGet("GetTermsViewModel")]
        public IActionResult GetTermsViewModel(Guid userLoginGuid)
        {
            var termsViewModel = _loginService.GetTermsViewModel(userLoginGuid);
            return Ok(termsViewModel);
        }

        /// <summary>
        /// The login GUID is bound from the query string because this action answers GET.
        /// </summary>
        [HttpGet("SignUserAgreement")]
        public IActionResult SignUserAgreement(Guid userLoginGuid)
        {
            var result = _loginService.SignUserAgreement(userLoginGuid);
            return Ok(result);
        }

        [HttpGet("GetActiveUsers")]
        public IActionResult GetActiveUsers(Guid userLoginGuid)
        {
            var activeUsers = _loginService.GetActiveUsers(userLoginGuid);
            return Ok(activeUsers);
        }
    }
}

/*
 * Serves banner messages under api/BannerMessage. Any logged-in user can read the active banners
 * and acknowledge one, but management, saving, disposing and enabling are for system
 * administrators only. Each admin action checks the user type itself and answers before the
 * service is reached. The service receives the full user for the read and acknowledgement calls
 * and no user at all for the administrative ones.
 */
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class BannerMessageController : CoposBaseController
    {
        private readonly IBannerMessageService _bannerMessageService;

        public BannerMessageController(COPOSWebContext context, IBannerMessageService bannerMessageService) : base(context)
        {
            _bannerMessageService = bannerMessageService;
        }

        /// <summary>
        /// previewBannerMessageId is an optional query value passed through unchanged with the
        /// user; null means no preview id was given.
        /// </summary>
        [HttpGet("GetActiveBannerMessages")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetActiveBannerMessages(int? previewBannerMessageId)
        {
            return Ok(_bannerMessageService.GetActiveBannerMessages(GetLoggedInUser(), previewBannerMessageId));
        }

        [HttpPost("SaveBannerMessageAcknowledgement")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveBannerMessageAcknowledgement([FromForm] int bannerMessageId)
        {
            _bannerMessageService.SaveBannerMessageAcknowledgement(GetLoggedInUser(), bannerMessageId);
            return Ok();
        }

        /// <summary>
        /// disposed binds from the query string and is false when the parameter is absent, so the
        /// default request asks for the non-disposed list.
        /// </summary>
        [HttpGet("GetBannerMessageManagementViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetBannerMessageManagementViewModel(bool disposed)
        {
            // Non-administrators get 401 and the service is never called; the same check opens
            // each of the next three actions.
            if (!GetLoggedInUser().IsUserType(Enums.UserTypeEnum.SystemAdministrator)) return Unauthorized();
            return Ok(_bannerMessageService.GetBannerMessageManagementViewModel(disposed));
        }

        [HttpPost("SaveBannerMessage")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveBannerMessage([FromForm] BannerMessageDTO bannerMessageDTO)
        {
            if (!GetLoggedInUser().IsUserType(Enums.UserTypeEnum.SystemAdministrator)) return Unauthorized();
            _bannerMessageService.SaveBannerMessage(bannerMessageDTO);
            return Ok();
        }

        [HttpPost("SetBannerMessageDisposed")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SetBannerMessageDisposed([FromForm] int bannerMessageId, [FromForm] bool disposed)
        {
            if (!GetLoggedInUser().IsUserType(Enums.UserTypeEnum.SystemAdministrator)) return Unauthorized();
            _bannerMessageService.SetBannerMessageDisposed(bannerMessageId, disposed);
            return Ok();
        }

        [HttpPost("SetBannerMessageEnabled")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SetBannerMessageEnabled([FromForm] int bannerMessageId, [FromForm] bool enabled)
        {
            if (!GetLoggedInUser().IsUserType(Enums.UserTypeEnum.SystemAdministrator)) return Unauthorized();
            _bannerMessageService.SetBannerMessageEnabled(bannerMessageId, enabled);
            return Ok();
        }
    }
}

/*
 * Supplies navigation and admin view models and manages user bookmarks under api/Navigation
 * through INavigationService. GetNavigation alone identifies the user through the base controller,
 * while the other actions take the caller's login GUID from the request. None of these actions
 * applies the authentication filter.
 */
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class NavigationController: CoposBaseController
    {
        private readonly INavigationService _navigationService;

        public NavigationController(INavigationService navigationService, COPOSWebContext context) : base(context)
        {
            _navigationService = navigationService;
        }

        [HttpGet("GetNavigation")]
        public IActionResult GetNavigation(int? reportId, int? agencyId, string currentUrl)
        {
            var user = GetLoggedInUser();
            var navigationModel = _navigationService.GetNavigationViewModel(reportId, agencyId, currentUrl, user);
            return Ok(navigationModel);
        }

        [HttpGet("GetAdminViewModel")]
        public IActionResult GetAdminViewModel(int reportId, Guid userLoginGuid)
        {
            var adminViewModel = _navigationService.GetAdminViewModel(reportId, userLoginGuid);
            return Ok(adminViewModel);
        }

        [HttpPost("SaveUserBookmark")]
        public IActionResult SaveUserBookmark([FromForm] SaveUserBookmarkDTO saveUserBookmark, [FromForm] Guid userLoginGuid)
        {
            _navigationService.SaveUserBookmark(saveUserBookmark, userLoginGuid);
            return Ok();
        }

        /// <summary>
        /// No bookmark id is posted, so only the login GUID reaches the service.
        /// </summary>
        [HttpPost("DeleteUserBookmarks")]
        public IActionResult DeleteUserBookmarks([FromForm] Guid userLoginGuid)
        {
            _navigationService.DeleteUserBookmarks(userLoginGuid);
            return Ok();
        }
    }
}

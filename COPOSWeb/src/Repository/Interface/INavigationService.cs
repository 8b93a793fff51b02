/*
 * Builds the navigation and admin view models, and saves or deletes a user's bookmarks. The
 * navigation view model takes the current URL and optional report and agency ids.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.Navigation;

namespace COPOSWeb.Repository.Interface
{
    public interface INavigationService
    {
        NavigationViewModel GetNavigationViewModel(int? reportId, int? agencyId, string currentUrl, User user);
        AdminViewModel GetAdminViewModel(int reportId, Guid userLoginGuid);
        void SaveUserBookmark(SaveUserBookmarkDTO saveUserBookmark, Guid userLoginGuid);
        void DeleteUserBookmarks(Guid userLoginGuid);
    }
}

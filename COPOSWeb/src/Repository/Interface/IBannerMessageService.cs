/*
 * A contract for banner messages. Users fetch the active banners and acknowledge them, while
 * management calls list, save, enable and dispose banners by id.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.BannerMessage;

namespace COPOSWeb.Repository.Interface
{
    public interface IBannerMessageService
    {
        /// <summary>
        /// previewBannerMessageId is nullable, so a caller can omit it.
        /// </summary>
        List<BannerMessageDTO> GetActiveBannerMessages(User loggedInUser, int? previewBannerMessageId);
        void SaveBannerMessageAcknowledgement(User loggedInUser, int bannerMessageId);
        BannerMessageManagementViewModel GetBannerMessageManagementViewModel(bool disposed);
        void SaveBannerMessage(BannerMessageDTO bannerMessageDTO);
        /// <summary>
        /// Disposed and enabled are independent flags, each set by its own call.
        /// </summary>
        void SetBannerMessageDisposed(int bannerMessageId, bool disposed);
        void SetBannerMessageEnabled(int bannerMessageId, bool enabled);
    }
}

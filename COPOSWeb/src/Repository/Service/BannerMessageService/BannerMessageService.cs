/*
 * Reads banner messages into display DTOs and writes banners, acknowledgements and their enabled
 * and disposed flags through one Entity Framework context. The private query helper takes a filter
 * expression that runs in the database, sorts there, and only after ToList maps each row in memory
 * into a DTO with type name, CSS class, status and work type name. The page query narrows that
 * filter by the user's work types and acknowledgements and may put a preview banner first. Each
 * write method saves at once, and Dispose also disposes the context.
 */
using System.Linq.Expressions;
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.BannerMessage;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.BannerMessageService
{
    /// <summary>
    /// Banners shown at the top of every page to the users of a work type (or of every work type
    /// when it has none), while enabled, not disposed and within their dates, until each user
    /// acknowledges them.
    /// </summary>
    public class BannerMessageService : IBannerMessageService, IDisposable
    {
        private readonly COPOSWebContext _context;

        public BannerMessageService(COPOSWebContext context)
        {
            _context = context;
        }

        public void Dispose()
        {
            _context.Dispose();
        }

        /// <summary>
        /// Every work type is loaded into a dictionary, so a banner's work type name is a lookup in
        /// memory; a null or unknown id shows as "All".
        /// </summary>
        private List<BannerMessageDTO> _GetBannerMessages(Expression<Func<BannerMessage, bool>> filter)
        {
            // The end date is the last day a banner shows.
            var now = DateTime.Now;
            // EndDate is compared with midnight today and StartDate with the current time. A
            // banner ending today is not expired until tomorrow, and one starting at 15:00 today
            // is Scheduled until then.
            var today = DateTime.Today;
            var workTypes = _context.WorkTypes.ToDictionary(w => w.Id, w => w.Name);
            // Rows come newest start first, ties by highest id. In the status, Disabled outranks
            // Expired and Expired outranks Scheduled: an enabled banner that ended yesterday but
            // starts tomorrow reads Expired. The status ignores Disposed, while
            // IsActiveOrScheduled requires it false.
            return _context.BannerMessages.Where(filter).OrderByDescending(m => m.StartDate).ThenByDescending(m => m.Id).ToList()
                .Select(m => new BannerMessageDTO
                {
                    Id = m.Id,
                    MessageType = m.MessageType,
                    StartDate = m.StartDate,
                    EndDate = m.EndDate,
                    WorkTypeId = m.WorkTypeId,
                    MessageContent = m.MessageContent,
                    Enabled = m.Enabled,
                    Disposed = m.Disposed,
                    MessageTypeDisplayString = ((BannerMessageTypeEnum)m.MessageType).ToString(),
                    MessageTypeCssClass = "banner-message-" + ((BannerMessageTypeEnum)m.MessageType).ToString().ToLower(),
                    StatusDisplayString = !m.Enabled ? "Disabled" : m.EndDate < today ? "Expired" : m.StartDate > now ? "Scheduled" : "Active",
                    IsActiveOrScheduled = m.Enabled && !m.Disposed && !(m.EndDate < today),
                    WorkTypeName = m.WorkTypeId.HasValue && workTypes.ContainsKey(m.WorkTypeId.Value) ? workTypes[m.WorkTypeId.Value] : "All",
                }).ToList();
        }

        /// <summary>
        /// The active banners of the user's work types that the user has not acknowledged; the
        /// preview banner is added whatever its state, for an administrator to see how it looks.
        /// </summary>
        public List<BannerMessageDTO> GetActiveBannerMessages(User loggedInUser, int? previewBannerMessageId)
        {
            // A null start or end date leaves that side of the window open.
            var now = DateTime.Now;
            var today = DateTime.Today;
            int userId = loggedInUser.UserId;
            // Banners without a work type match every user, so a user with no work types sees only
            // those.
            var workTypeIds = _context.UserWorkTypes.Where(w => w.UserId == userId).Select(w => w.WorkTypeId).ToList();
            var messages = _GetBannerMessages(m => m.Enabled && !m.Disposed && (m.StartDate == null || m.StartDate <= now) && (m.EndDate == null || m.EndDate >= today)
                && (m.WorkTypeId == null || workTypeIds.Contains(m.WorkTypeId.Value))
                && !m.BannerMessageUserAcknowledgements.Any(a => a.UserId == userId));
            // The preview is fetched by id with no other test, so a disabled, disposed, expired or
            // acknowledged banner still shows. It is added only when not already listed, and an id
            // matching nothing adds nothing.
            if (previewBannerMessageId.HasValue && !messages.Any(m => m.Id == previewBannerMessageId))
                messages.InsertRange(0, _GetBannerMessages(m => m.Id == previewBannerMessageId.Value));
            return messages;
        }

        public void SaveBannerMessageAcknowledgement(User loggedInUser, int bannerMessageId)
        {
            // Acknowledging the same banner again returns here, leaving one row per user and
            // banner.
            if (_context.BannerMessageUserAcknowledgements.Any(a => a.BannerMessageId == bannerMessageId && a.UserId == loggedInUser.UserId)) return;
            _context.BannerMessageUserAcknowledgements.Add(new BannerMessageUserAcknowledgement { BannerMessageId = bannerMessageId, UserId = loggedInUser.UserId, TimeStamp = DateTime.Now });
            _context.SaveChanges();
        }

        /// <summary>
        /// True lists only disposed banners, false only the others, both in the helper's order.
        /// </summary>
        public BannerMessageManagementViewModel GetBannerMessageManagementViewModel(bool disposed)
        {
            return new BannerMessageManagementViewModel { Messages = _GetBannerMessages(m => m.Disposed == disposed) };
        }

        /// <summary>
        /// The content is required and the end may not come before the start. An id that matches
        /// nothing adds a new banner.
        /// </summary>
        public void SaveBannerMessage(BannerMessageDTO bannerMessageDTO)
        {
            if (string.IsNullOrWhiteSpace(bannerMessageDTO.MessageContent))
                throw new Exception("The message content is required");
            // Checked only when both dates are set. Equal dates are allowed, giving a one-day
            // banner.
            if (bannerMessageDTO.StartDate.HasValue && bannerMessageDTO.EndDate.HasValue && bannerMessageDTO.EndDate < bannerMessageDTO.StartDate)
                throw new Exception("The end date may not come before the start date");
            // The helper casts MessageType to the enum for its display string and CSS class, so
            // only defined values are stored.
            if (!Enum.IsDefined(typeof(BannerMessageTypeEnum), bannerMessageDTO.MessageType))
                throw new Exception("Unknown message type");

            // An id of zero or one that matches no row falls through to a new banner.
            var bannerMessage = _context.BannerMessages.SingleOrDefault(m => m.Id == bannerMessageDTO.Id);
            if (bannerMessage == null)
            {
                // The DTO's Disposed is never copied, so a new banner starts undisposed and an
                // edited one keeps its flag.
                bannerMessage = new BannerMessage { Disposed = false };
                _context.BannerMessages.Add(bannerMessage);
            }
            bannerMessage.MessageType = bannerMessageDTO.MessageType;
            bannerMessage.StartDate = bannerMessageDTO.StartDate;
            bannerMessage.EndDate = bannerMessageDTO.EndDate;
            bannerMessage.MessageContent = bannerMessageDTO.MessageContent;
            bannerMessage.WorkTypeId = bannerMessageDTO.WorkTypeId;
            bannerMessage.Enabled = bannerMessageDTO.Enabled;
            _context.SaveChanges();
        }

        public void SetBannerMessageDisposed(int bannerMessageId, bool disposed)
        {
            // Single throws when no banner has this id, so an unknown id raises instead of saving
            // nothing.
            _context.BannerMessages.Single(m => m.Id == bannerMessageId).Disposed = disposed;
            _context.SaveChanges();
        }

        public void SetBannerMessageEnabled(int bannerMessageId, bool enabled)
        {
            _context.BannerMessages.Single(m => m.Id == bannerMessageId).Enabled = enabled;
            _context.SaveChanges();
        }
    }
}

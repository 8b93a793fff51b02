/*
 * Keeps news items and their file attachments: management screens list either the disposed or the
 * live items, and users see the active items for their work type. Every change stamps LastSaved
 * and the saving user, then saves. Each method that saves an item returns a rebuilt management
 * list for that item's disposed state, together with the item's id. Attachment files go through
 * the document service. An attachment row is added only after its upload succeeds. On removal, the
 * row is removed and saved before the document is deleted from the store and then from the
 * database.
 */
using System.Linq.Expressions;
using COPOSWeb.Repository.ApiResponseModels;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.NewsAndNotesService
{
    /// <summary>
    /// News shown to the users of a work type (or of every work type when it has none) from its
    /// start date until it is disposed; its attachments are administrator documents.
    /// </summary>
    public class NewsAndNotesService : INewsAndNotesService, IDisposable
    {
        private readonly COPOSWebContext _context;
        private readonly IOsDocumentService _osDocumentService;

        public NewsAndNotesService(COPOSWebContext context, IOsDocumentService osDocumentService)
        {
            _context = context;
            _osDocumentService = osDocumentService;
        }

        public void Dispose()
        {
            // Disposing the service also disposes the context it was given, so that context can't
            // be used afterwards.
            _context.Dispose();
        }

        private List<NewsAndNotesDTO> _GetNewsAndNotes(Expression<Func<NewsAndNotes, bool>> filter)
        {
            // Loads the matching items with their work type and attachments, newest StartDate
            // first, then the most recently saved. The ToList before Select runs the query in the
            // database and builds the DTOs in memory, where WorkType?.Name works. An item without
            // a work type gets an empty WorkTypeName. Attachments come in ascending Id order.
            return _context.NewsAndNotes.Include(n => n.WorkType).Include(n => n.NewsAndNotesAttachments).Where(filter)
                .OrderByDescending(n => n.StartDate).ThenByDescending(n => n.LastSaved).ToList()
                .Select(n => new NewsAndNotesDTO
                {
                    Id = n.Id,
                    StartDate = n.StartDate,
                    LastSavedByUserId = n.LastSavedByUserId,
                    LastSaved = n.LastSaved,
                    Header = n.Header,
                    NewsAndNotesContent = n.NewsAndNotesContent,
                    Disposed = n.Disposed,
                    WorkTypeId = n.WorkTypeId,
                    WorkTypeName = n.WorkType?.Name ?? "",
                    Attachments = n.NewsAndNotesAttachments.OrderBy(a => a.Id).Select(a => new NewsAndNotesAttachmentDTO { Id = a.Id, Name = a.Name, OsDocumentId = a.OsDocumentId }).ToList(),
                }).ToList();
        }

        private NewsAndNotesManagementViewModel _GetManagementViewModel(bool disposed, int? savedNewsAndNotesId)
        {
            // The list holds only the disposed items or only the live ones, matching the flag.
            // savedNewsAndNotesId is passed through unchanged and is null for a plain load.
            return new NewsAndNotesManagementViewModel { NewsAndNotes = _GetNewsAndNotes(n => n.Disposed == disposed), SavedNewsAndNotesId = savedNewsAndNotesId };
        }

        private static void _SetSaved(NewsAndNotes newsAndNotes, User user)
        {
            // Local time, the same clock GetActiveNewsAndNotes compares StartDate with.
            newsAndNotes.LastSaved = DateTime.Now;
            newsAndNotes.LastSavedByUserId = user.UserId;
        }

        public NewsAndNotesManagementViewModel GetNewsAndNotesManagementViewModel(bool disposed)
        {
            return _GetManagementViewModel(disposed, null);
        }

        /// <summary>
        /// A header and content are required. An id that matches nothing adds a new item.
        /// </summary>
        public NewsAndNotesManagementViewModel SaveNewsAndNotes(NewsAndNotesDTO newsAndNotesDTO, User user)
        {
            // Whitespace-only text counts as missing. The exception comes before any database
            // read, so nothing changes.
            if (string.IsNullOrWhiteSpace(newsAndNotesDTO.Header) || string.IsNullOrWhiteSpace(newsAndNotesDTO.NewsAndNotesContent))
                throw new Exception("Header and content are required");

            // Id 0, or any id with no row, finds nothing, so a new item is added. It starts with
            // Disposed false, so it lands in the live list.
            var newsAndNotes = _context.NewsAndNotes.SingleOrDefault(n => n.Id == newsAndNotesDTO.Id);
            if (newsAndNotes == null)
            {
                newsAndNotes = new NewsAndNotes { Disposed = false };
                _context.NewsAndNotes.Add(newsAndNotes);
            }
            // StartDate and WorkTypeId are copied as given. A null StartDate makes the item active
            // at once, and a null WorkTypeId shows it to every work type (see
            // GetActiveNewsAndNotes).
            newsAndNotes.StartDate = newsAndNotesDTO.StartDate;
            newsAndNotes.Header = newsAndNotesDTO.Header;
            newsAndNotes.NewsAndNotesContent = newsAndNotesDTO.NewsAndNotesContent;
            newsAndNotes.WorkTypeId = newsAndNotesDTO.WorkTypeId;
            _SetSaved(newsAndNotes, user);
            // Saving comes before the id is read on the next line, so a newly added item has its
            // key by then.
            _context.SaveChanges();

            return _GetManagementViewModel(newsAndNotes.Disposed, newsAndNotes.Id);
        }

        public void SetNewsAndNotesDisposed(int newsAndNotesId, bool disposed, User user)
        {
            // Single throws for an unknown id, and nothing is saved.
            var newsAndNotes = _context.NewsAndNotes.Single(n => n.Id == newsAndNotesId);
            newsAndNotes.Disposed = disposed;
            _SetSaved(newsAndNotes, user);
            _context.SaveChanges();
        }

        public List<NewsAndNotesDTO> GetActiveNewsAndNotes(int workTypeId)
        {
            // Taken once so the whole filter uses one instant.
            var now = DateTime.Now;
            // For workTypeId 3 this returns live items with WorkTypeId 3 or null, whose StartDate
            // is empty or already reached. An item starting tomorrow stays hidden until then.
            return _GetNewsAndNotes(n => !n.Disposed && (n.WorkTypeId == workTypeId || n.WorkTypeId == null) && (n.StartDate == null || n.StartDate <= now));
        }

        /// <summary>
        /// The file is stored as an administrator document; without a display name the attachment
        /// takes the file's name.
        /// </summary>
        public UploadNewsAndNotesAttachmentResponse UploadNewsAndNotesAttachment(int newsAndNotesId, byte[] fileByes, string fileName, string attachmentName, User user)
        {
            // Looked up first, so an unknown item id throws before any file is uploaded.
            var newsAndNotes = _context.NewsAndNotes.Single(n => n.Id == newsAndNotesId);
            // .Result blocks until the document service has finished the upload.
            var upload = _osDocumentService.UploadAdminDocument(fileByes, fileName, user).Result;
            // On failure no attachment row is added and the item's saved stamp is left alone. The
            // upload's message goes back in the response.
            if (upload.Success)
            {
                _context.NewsAndNotesAttachments.Add(new NewsAndNotesAttachment
                {
                    NewsAndNotesId = newsAndNotesId,
                    OsDocumentId = upload.DocumentId,
                    Name = string.IsNullOrWhiteSpace(attachmentName) ? fileName : attachmentName,
                });
                _SetSaved(newsAndNotes, user);
                _context.SaveChanges();
            }
            // Success, Message and DocumentId are copied from the upload whether or not it
            // succeeded. The list returned is the one that holds the item.
            return new UploadNewsAndNotesAttachmentResponse
            {
                Success = upload.Success,
                Message = upload.Message,
                DocumentId = upload.DocumentId,
                NewsAndNotesManagementViewModel = _GetManagementViewModel(newsAndNotes.Disposed, newsAndNotesId),
            };
        }

        /// <summary>
        /// Removes the attachment and its document, from the store and from the database.
        /// </summary>
        public NewsAndNotesManagementViewModel RemoveNewsAndNotesAttachment(int newsAndNotesId, int newsAndNotesAttachmentId, User user)
        {
            // Both ids must match, so an attachment id belonging to another item throws. The
            // Include loads the parent so it can be stamped and its disposed state read.
            var attachment = _context.NewsAndNotesAttachments.Include(a => a.NewsAndNotes).Single(a => a.Id == newsAndNotesAttachmentId && a.NewsAndNotesId == newsAndNotesId);
            _context.NewsAndNotesAttachments.Remove(attachment);
            _SetSaved(attachment.NewsAndNotes, user);
            // The attachment row is gone before the document is deleted, so nothing here still
            // points at the document.
            _context.SaveChanges();

            // Both calls go through the document service's write check for this user. For a user
            // who may not change the document they do nothing. DeleteDocumentFromDatabase also
            // clears any other attachment rows that point at the same document.
            _osDocumentService.DeleteDocumentFromEcs(attachment.OsDocumentId, user).Wait();
            _osDocumentService.DeleteDocumentFromDatabase(attachment.OsDocumentId, user);
            return _GetManagementViewModel(attachment.NewsAndNotes.Disposed, newsAndNotesId);
        }
    }
}

/*
 * Reads and edits help links grouped under help link types, each type scoped to a work type,
 * through an EF Core context. The read methods load types with their non-archived links and each
 * link's document, and map them into DTOs. The write methods add, rename, reorder and archive
 * rows. Types are ordered by Torder within a work type, and links by Lorder among the non-archived
 * links of a type. SaveHelpLink can first upload a file through the document service and store the
 * returned document id on the link.
 */
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.HelpManagement;
using COPOSWeb.Repository.ApiResponseModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;

namespace COPOSWeb.Repository.Service.HelpLinks
{
    public class HelpLinkService : IHelpLinks, IDisposable
    {
        private readonly COPOSWebContext _context;
        private readonly IConfiguration _configuration;
        private readonly IOsDocumentService _osDocumentService;

        public HelpLinkService(COPOSWebContext context, IConfiguration configuration, IOsDocumentService osDocumentService)
        {
            _context = context;
            _configuration = configuration;
            _osDocumentService = osDocumentService;
        }

        /// <summary>
        /// Disposes the injected context itself, so after this call any other holder of the same
        /// context instance can no longer use it.
        /// </summary>
        public void Dispose()
        {
            _context.Dispose();
        }

        public HelpManagementViewModel GetHelpManagementViewModel(int workTypeId)
        {
            // Matches the requested work type and also types whose WorkTypeId is null, so those
            // appear for every work type. Archived links are filtered out and the rest sorted by
            // Lorder, and each link's Document is loaded so its Filename can be read.
            var helpTypes = _context.CoposHelpLinkTypes.Include(t => t.CoposHelpLinks.Where(l => l.Archived != true).OrderBy(l => l.Lorder)).ThenInclude(l => l.Document).Where(t => t.WorkTypeId == workTypeId || t.WorkTypeId == null).OrderBy(t => t.Torder).ToList();

            var helpMgmt = new HelpManagementViewModel()
            {
                HelpLinkTypes = new List<HelpLinkTypeDTO>(),
                WorkTypeName = _context.WorkTypes.Single(t => t.Id == workTypeId).Name
            };
            foreach (var type in helpTypes)
            {
                helpMgmt.HelpLinkTypes.Add(new HelpLinkTypeDTO()
                {
                    HelpLinkTypeId = type.HelpLinkTypeId,
                    HelpLinkType = type.HelpLinkType,
                    Torder = type.Torder,
                    CoposHelpLinkDTOs = type.CoposHelpLinks.Select(l => new CoposHelpLinkDTO()
                    {
                        HelpLinkId = l.HelpLinkId,
                        HelpLinkType = type.HelpLinkTypeId,
                        HelpLinkText = l.HelpLinkText,
                        Destination = l.Destination,
                        Upload = l.Upload,
                        Redirect = l.Redirect,
                        DateCreated = l.DateCreated,
                        LastModified = l.LastModified,
                        Lorder = l.Lorder,
                        Archived = l.Archived,
                        DocumentId = l.DocumentId,
                        Filename = l.Document?.Filename ?? ""
                    }).ToList()
                });
            }
            return helpMgmt;
        }

        public void SaveHelpLinkType(HelpLinkTypeDTO helpLinkType, int workTypeId)
        {
            // An id that matches no row takes the insert branch; otherwise only the name is
            // changed and Torder is left alone.
            CoposHelpLinkType? type = _context.CoposHelpLinkTypes.SingleOrDefault(t => t.HelpLinkTypeId == helpLinkType.HelpLinkTypeId);
            if (type == null)
            {
                // New
                int typeOrder = _context.CoposHelpLinkTypes.Where(t => t.WorkTypeId == workTypeId).Max(t => t.Torder) ?? 0;
                _context.CoposHelpLinkTypes.Add(new CoposHelpLinkType()
                {
                    HelpLinkType = helpLinkType.HelpLinkType,
                    Torder = typeOrder + 1,
                    WorkTypeId = workTypeId
                });
            }
            else
            {
                // Change
                type.HelpLinkType = helpLinkType.HelpLinkType;
            }
            _context.SaveChanges();
        }

        public UploadAdminDocumentResponse SaveHelpLink(CoposHelpLinkDTO helpLink, byte[]? fileBytes, string? fileName, User user)
        {
            // Starts as a success so the method reports success when no file is uploaded.
            var response = new UploadAdminDocumentResponse { Success = true };

            // Handle file upload if present
            if (helpLink.Upload == true && fileBytes != null)
            {
                // Blocks on the asynchronous upload; on failure it returns before anything is
                // written to the database.
                response = _osDocumentService.UploadAdminDocument(fileBytes, fileName!, user).Result;
                if (!response.Success)
                    return response;
                    
                helpLink.DocumentId = response.DocumentId;
            }

            var existing = _context.CoposHelpLinks.SingleOrDefault(t => t.HelpLinkId == helpLink.HelpLinkId);
            // When an existing upload link is edited without a new file, the stored Destination
            // and DocumentId are carried into the DTO, because the update below copies those DTO
            // fields over the row and would otherwise overwrite them.
            if (existing != null && helpLink.Upload == true && existing.Upload == true && fileBytes == null)
            {
                // Keep existing file info when no new file uploaded
                helpLink.Destination = existing.Destination;
                helpLink.DocumentId = existing.DocumentId;
            }
            if (existing == null)
            {
                // New 
                int linkOrder = _context.CoposHelpLinks.Where(l => l.HelpLinkType == helpLink.HelpLinkType && (l.Archived != true)).Max(l => l.Lorder) ?? 0;
                _context.CoposHelpLinks.Add(new CoposHelpLink()
                {
                    HelpLinkType = helpLink.HelpLinkType,
                    HelpLinkText = helpLink.HelpLinkText,
                    Destination = helpLink.Destination,
                    Upload = helpLink.Upload,
                    Redirect = helpLink.Redirect,
                    DateCreated = DateTime.Now,
                    LastModified = DateTime.Now,
                    Lorder = linkOrder + 1,
                    Archived = false,
                    DocumentId = helpLink.DocumentId
                });
            }
            else
            {
                // Only these fields are copied; Lorder, Archived, DateCreated and HelpLinkType
                // stay as stored, so a link cannot change its type through this method.
                existing.HelpLinkText = helpLink.HelpLinkText;
                existing.Destination = helpLink.Destination;
                existing.DocumentId = helpLink.DocumentId;
                existing.Upload = helpLink.Upload;
                existing.Redirect = helpLink.Redirect;
                existing.LastModified = DateTime.Now;
            }
            _context.SaveChanges();
            return response;
        }

        public void MoveHelpLinkType(int helpLinkTypeId, bool up)
        {
            CoposHelpLinkType helpLinkType = _context.CoposHelpLinkTypes.Single(t => t.HelpLinkTypeId == helpLinkTypeId);

            // Ensure help link types are in correct order
            _FixHelpLinkTypeOrders(helpLinkType.WorkTypeId);

            if (up)
            {
                // Get help link type above
                var aboveType = _context.CoposHelpLinkTypes.Where(t => t.WorkTypeId == helpLinkType.WorkTypeId && t.Torder < helpLinkType.Torder).OrderBy(t => t.Torder).LastOrDefault();
                // The first type has nothing above it and the call does nothing; the same holds
                // for the last type moving down.
                if (aboveType != null)
                {
                    aboveType.Torder += 1;
                    helpLinkType.Torder -= 1;
                    _context.SaveChanges();
                }
            }
            else
            {
                // Get help link type below
                var belowType = _context.CoposHelpLinkTypes.Where(t => t.WorkTypeId == helpLinkType.WorkTypeId && t.Torder > helpLinkType.Torder).OrderBy(t => t.Torder).FirstOrDefault();
                if (belowType != null)
                {
                    belowType.Torder -= 1;
                    helpLinkType.Torder += 1;
                    _context.SaveChanges();
                }
            }
        }

        public void MoveHelpLink(int helpLinkId, bool up)
        {
            // Includes the non-archived condition, so an archived or unknown link id makes Single
            // throw.
            CoposHelpLink helpLink = _context.CoposHelpLinks.Single(l => l.HelpLinkId == helpLinkId && (l.Archived != true));

            // Ensure help links are in correct order
            _FixHelpLinkOrders(helpLink.HelpLinkType);

            if (up)
            {
                // Get help link above
                var aboveLink = _context.CoposHelpLinks.Where(l => l.HelpLinkType == helpLink.HelpLinkType && (l.Archived != true) && l.Lorder < helpLink.Lorder).OrderBy(l => l.Lorder).LastOrDefault();
                if (aboveLink != null)
                {
                    aboveLink.Lorder += 1;
                    helpLink.Lorder -= 1;
                    _context.SaveChanges();
                }
            }
            else
            {
                // Get help link below
                var belowLink = _context.CoposHelpLinks.Where(l => l.HelpLinkType == helpLink.HelpLinkType && (l.Archived != true) && l.Lorder > helpLink.Lorder).OrderBy(l => l.Lorder).FirstOrDefault();
                if (belowLink != null)
                {
                    belowLink.Lorder -= 1;
                    helpLink.Lorder += 1;
                    _context.SaveChanges();
                }
            }
        }

        private void _FixHelpLinkTypeOrders(int? workTypeId)
        {
            // A null workTypeId is compared as IS NULL by EF Core, so shared types are renumbered
            // together.
            var types = _context.CoposHelpLinkTypes.Where(t => t.WorkTypeId == workTypeId).OrderBy(t => t.Torder).ToList();
            int order = 1;

            foreach (var type in types)
            {
                type.Torder = order;
                order += 1;
            }
            // Saves right away so the caller's following queries read the renumbered values.
            _context.SaveChanges();
        }
        private void _FixHelpLinkOrders(int? helpLinkTypeId)
        {
            // Archived links are excluded so they take no position in the 1..n sequence.
            var links = _context.CoposHelpLinks.Where(l => (l.Archived != true) && l.HelpLinkType == helpLinkTypeId).OrderBy(l => l.Lorder).ToList();
            int order = 1;

            foreach (var link in links)
            {
                link.Lorder = order;
                order += 1;
            }
            _context.SaveChanges();
        }

        public void DeleteHelpLinkType(int helpLinkTypeId)
        {
            CoposHelpLinkType type = _context.CoposHelpLinkTypes.Single(t => t.HelpLinkTypeId == helpLinkTypeId);
            // Includes already archived links; enumerating the query loads and tracks them, so
            // their edits are saved together with the type's removal in the single SaveChanges
            // below.
            IQueryable<CoposHelpLink> links = _context.CoposHelpLinks.Where(l => l.HelpLinkType == helpLinkTypeId);
            foreach (var link in links)
            {
                link.Archived = true;
                // Clearing the foreign key leaves no link pointing at the removed type row.
                link.HelpLinkType = null;
            }
            _context.CoposHelpLinkTypes.Remove(type);
            _context.SaveChanges();
        }

        public void DeleteHelpLink(int helpLinkId)
        {
            CoposHelpLink helpLink = _context.CoposHelpLinks.Single(l => l.HelpLinkId == helpLinkId);
            // A soft delete: Lorder is kept, so the remaining links have a gap until a move runs
            // _FixHelpLinkOrders for that type.
            helpLink.Archived = true;
            _context.SaveChanges();
        }

        public List<HelpLinkTypeDTO> GetHelpLinkList(int workTypeId)
        {
            List<HelpLinkTypeDTO> linkTypeDtos = new List<HelpLinkTypeDTO>();
            // Unlike GetHelpManagementViewModel, only the work type's own types are returned, not
            // the null WorkTypeId ones. The query runs when the foreach enumerates it.
            var linkTypes = _context.CoposHelpLinkTypes.Include(t => t.CoposHelpLinks.Where(l => l.Archived != true).OrderBy(l => l.Lorder)).ThenInclude(l => l.Document).Where(t => t.WorkTypeId == workTypeId).OrderBy(o => o.Torder);
            HelpLinkTypeDTO helpLinkTypeDTO;
            foreach (CoposHelpLinkType helpLinkType in linkTypes)
            {
                helpLinkTypeDTO = new HelpLinkTypeDTO()
                {
                    HelpLinkType = helpLinkType.HelpLinkType,
                    HelpLinkTypeId = helpLinkType.HelpLinkTypeId,
                    Torder = helpLinkType.Torder,
                    CoposHelpLinkDTOs = helpLinkType.CoposHelpLinks.Select(l => new CoposHelpLinkDTO()
                    {
                        Archived = l.Archived,
                        DateCreated = l.DateCreated,
                        Destination = l.Destination,
                        HelpLinkId = l.HelpLinkId,
                        HelpLinkText = l.HelpLinkText,
                        HelpLinkType = l.HelpLinkType,
                        LastModified = l.LastModified,
                        Lorder = l.Lorder,
                        Redirect = l.Redirect,
                        Upload = l.Upload,
                        DocumentId = l.DocumentId,
                        Filename = l.Document?.Filename ?? ""
                    }).ToList()
                };

                linkTypeDtos.Add(helpLinkTypeDTO);
            }
            return linkTypeDtos;
        }
    }
}

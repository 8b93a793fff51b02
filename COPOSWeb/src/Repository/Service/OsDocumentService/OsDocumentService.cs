/*
 * Stores, reads, renames, links, archives and deletes agency documents: the content sits in the
 * external store and the row holds its id. Access goes through _GetReadableDocument and
 * _GetWritableDocument, which return null rather than throw, so callers quietly do nothing or
 * return null or false. Uploads go through _StoreDocument, which uploads the bytes, adds the row
 * and saves it so a DocumentId exists. Callers then attach standards, plan or request links and
 * save again. Standard links change only through _AddToStandard and _RemoveFromStandard, which
 * keep Status in step and add transaction-log rows. GetManageDocumentsViewModel loads everything
 * in bulk, builds view models in memory, then filters and sorts them.
 */
using System.Net;
using COPOSWeb.Enums;
using COPOSWeb.Logging;
using COPOSWeb.Repository.ApiResponseModels;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.Service.EmailService;
using COPOSWeb.Repository.ViewModel.OsDocument;
using COPOSWeb.Repository.ViewModel.OsReport;
using ECSWebService;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.OsDocumentService
{
    /// <summary>
    /// Documents: the content is kept in the ECS document store (through the ECSWebService adaptor, settings
    /// "Ecs"), the OsDocument row holds the ECS id in EcsDocumentGuid with the name, agency and links.
    /// </summary>
    public class OsDocumentService : IOsDocumentService, IDisposable
    {
        /// <summary>
        /// Lower-case extensions, checked by UploadOsDocument against the lower-cased extension, so
        /// "report.PDF" passes.
        /// </summary>
        private static readonly string[] _allowedExtensions = { ".pdf", ".doc", ".docx", ".xls", ".xlsx", ".ppt", ".pptx", ".txt", ".rtf", ".csv", ".jpg", ".jpeg", ".png", ".gif", ".tif", ".tiff", ".msg", ".zip" };

        private readonly COPOSWebContext _context;
        private readonly IConfiguration _configuration;
        private readonly IEmailService _emailService;
        private readonly ILog _logger;

        public OsDocumentService(COPOSWebContext context, IConfiguration configuration, IEmailService emailService, ILog logger)
        {
            _context = context;
            _configuration = configuration;
            _emailService = emailService;
            _logger = logger;
        }

        public void Dispose()
        {
            _context.Dispose();
        }

        public string GetDocumentName(int documentId, Guid userLoginGuid)
        {
            // Null when the login is unknown, the document missing, or the document not readable
            // by that user.
            return _GetReadableDocument(documentId, _GetUser(userLoginGuid))?.Filename;
        }

        /// <summary>
        /// Null when the document does not exist or the user may not read it.
        /// </summary>
        public async Task<MemoryStream> DownloadOsDocumentAsync(int documentId, Guid userLoginGuid)
        {
            // An unknown login gives a null user, which makes the document null too.
            var document = _GetReadableDocument(documentId, _GetUser(userLoginGuid));
            if (document == null)
                return null;
            // The whole content is fetched into memory before the stream is handed to the caller.
            return new MemoryStream(await _GetEcsAdaptor().retrieve(document.EcsDocumentGuid));
        }

        /// <summary>
        /// Mails the document to the user asking for it; false when it can't be read or the user has
        /// no e-mail address.
        /// </summary>
        public bool EmailOsDocument(int documentId, Guid userLoginGuid)
        {
            // The user may be null. The document test comes first, and a null user always yields a
            // null document, so user.Email is never reached for a null user.
            var user = _GetUser(userLoginGuid);
            var document = _GetReadableDocument(documentId, user);
            if (document == null || string.IsNullOrWhiteSpace(user.Email))
                return false;

            // A fresh folder per call lets the attachment keep the document's exact name without
            // colliding with another mail of a same-named file.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "copos-mail-" + Guid.NewGuid().ToString("N"))).FullName;
            string path = Path.Combine(folder, document.Filename);
            // .Result blocks until the content arrives from the store.
            File.WriteAllBytes(path, _GetEcsAdaptor().retrieve(document.EcsDocumentGuid).Result);
            _emailService.SendEmail(new EmailParams
            {
                Recipients = new List<string> { user.Email },
                Subject = "COPOS Document: " + document.Filename,
                Body = "The document " + document.Filename + " is attached.",
                ToName = user.GetFullName(),
                AttachmentPaths = new List<string> { path },
                DeleteAttachmentsAfterSending = true,
                Signature = true,
                WorkTypeId = document.WorkTypeId
            });
            // Deleted recursively after SendEmail returns, so the folder goes whether or not the
            // file is still in it.
            Directory.Delete(folder, true);
            return true;
        }

        /// <summary>
        /// The name is given without its extension, which stays the stored one. Returns the name
        /// the document has afterwards: unchanged when the new one is invalid or already taken.
        /// </summary>
        public string UpdateDocumentName(int documentId, string name, Guid userLoginGuid)
        {
            // Null for an unknown login, a missing document, or one this user may not change.
            var document = _GetWritableDocument(documentId, _GetUser(userLoginGuid));
            if (document == null)
                return null;
            // The stored extension is appended. Renaming "plan.PDF" with " Budget " gives
            // "Budget.PDF". A null or blank name gives just ".PDF", which fails the check because
            // it has no name part.
            string filename = (name ?? "").Trim() + Path.GetExtension(document.Filename);
            // The document itself is left out of the taken check, so a change of case only,
            // "Plan.pdf" to "plan.pdf", is allowed.
            if (_FilenameIsValid(filename) && !_FilenameIsTaken(filename, document.AgencyId, document.DocumentId))
            {
                document.Filename = filename;
                _context.SaveChanges();
            }
            return document.Filename;
        }

        public async Task<DocumentUploadResponseViewModel> UploadOsDocument(bool isBoardMeetingMinutes, int? documentTypeId, int status, string filename, string newFilename, int standardId, int communityActionPlanReportId, int discretionaryRequestId, int? workPlanReportId, int workTypeId, byte[] fileBytes, User user)
        {
            // newFilename is the name the user chose (its extension may be left out); otherwise the
            // file keeps its own name.
            string name = string.IsNullOrWhiteSpace(newFilename) ? filename : newFilename.Trim();
            // Only a name without any extension gets the file's one. "March minutes" for
            // "minutes.docx" becomes "March minutes.docx". "minutes.v2" keeps ".v2" and is then
            // refused as a file type.
            if (Path.GetExtension(name) == "")
                name += Path.GetExtension(filename);
            var response = new DocumentUploadResponseViewModel { Filename = name };

            // Checked in order and only the first failure is flagged, all before anything is
            // stored. Name and type are checked first, then duplicates in the user's agency, then
            // empty content.
            if (!_FilenameIsValid(name))
                response.InvalidFilename = true;
            else if (!_allowedExtensions.Contains(Path.GetExtension(name).ToLowerInvariant()))
                response.FileTypeNotAllowed = true;
            else if (_FilenameIsTaken(name, user.AgencyId, null))
                response.DuplicateFilename = true;
            else if (fileBytes == null || fileBytes.Length == 0)
                response.ErrorEncountered = true;
            if (response.InvalidFilename || response.FileTypeNotAllowed || response.DuplicateFilename || response.ErrorEncountered)
                return response;

            OsDocument document;
            // Only the store step is inside the try. Its failure is logged and reported as
            // ErrorEncountered, and nothing is linked.
            try
            {
                // _StoreDocument has already saved the row, so DocumentId is real for the links
                // added below.
                document = await _StoreDocument(name, fileBytes, user.AgencyId, user, workTypeId);
            }
            catch (Exception ex)
            {
                _logger.Error("Upload of " + name + " to ECS failed: " + ex);
                response.ErrorEncountered = true;
                return response;
            }

            // These fields and the links below are written by the single SaveChanges that follows.
            document.IsBoardMeetingMinutes = isBoardMeetingMinutes;
            document.DocumentTypeId = documentTypeId;
            document.Status = status;
            document.WorkPlanReportId = workPlanReportId;
            // An id of 0 or less means no link. _AddToStandard sets Status to Assigned, overriding
            // the status passed in.
            if (standardId > 0)
                _AddToStandard(document, standardId, "", user);
            if (communityActionPlanReportId > 0)
                _context.CommunityActionPlanDocuments.Add(new CommunityActionPlanDocument { AgencyId = document.AgencyId, ReportId = communityActionPlanReportId, DocumentId = document.DocumentId });
            if (discretionaryRequestId > 0)
                _context.DiscretionaryRequestDocuments.Add(new DiscretionaryRequestDocument { DiscretionaryRequestId = discretionaryRequestId, DocumentId = document.DocumentId });
            _context.SaveChanges();

            response.Success = true;
            response.DocumentId = document.DocumentId;
            return response;
        }

        public async Task UploadProductionPlan(int agencyId, int productionPlanId, string filename, string filePath, Guid userLoginGuid)
        {
            // The content is read from the file path and stored under the WAP work type. The
            // production plan id needs a second save because the row was already saved.
            var document = await _StoreDocument(filename, File.ReadAllBytes(filePath), agencyId, _GetUser(userLoginGuid), (int)WorkTypeEnum.WAP);
            document.ProductionPlanSubmittedId = productionPlanId;
            _context.SaveChanges();
        }

        public async Task UploadFullReportAndAssociateWithFullReportStandard(int? agencyId, int reportId, string filename, string filePath, Guid userLoginGuid)
        {
            // Every standard flagged as an annual report standard gets the document.
            var standardIds = _context.OsStandards.Where(s => s.AnnualReportStandard > 0).Select(s => s.StandardId).ToList();
            await _UploadReportToStandards(agencyId, reportId, null, filename, filePath, standardIds, userLoginGuid);
        }

        public async Task UploadFullWorkPlanAndAssociateWithWorkPlanStandard(int? agencyId, int reportId, string filename, string filePath, Guid userLoginGuid)
        {
            var standardIds = _context.OsStandards.Where(s => s.WorkPlanStandard == true).Select(s => s.StandardId).ToList();
            // The report id is passed as both the report and the work plan report, which sets
            // WorkPlanReportId on the stored document.
            await _UploadReportToStandards(agencyId, reportId, reportId, filename, filePath, standardIds, userLoginGuid);
        }

        public async Task<UploadAdminDocumentResponse> UploadAdminDocument(byte[] fileBytes, string filename, User user)
        {
            // Empty content or an invalid name is refused before anything is stored.
            if (fileBytes == null || fileBytes.Length == 0 || !_FilenameIsValid(filename))
                return new UploadAdminDocumentResponse { Success = false, Message = "The file " + filename + " is empty or its name is not valid." };
            try
            {
                var document = await _StoreDocument(filename, fileBytes, user.AgencyId, user, null);
                // Set after the row was first saved, hence the second SaveChanges. The flag keeps
                // the document out of the agency's managed list and lets every user read it.
                document.IsAdminUpload = true;
                _context.SaveChanges();
                return new UploadAdminDocumentResponse { Success = true, DocumentId = document.DocumentId };
            }
            catch (Exception ex)
            {
                _logger.Error("Upload of " + filename + " to ECS failed: " + ex);
                return new UploadAdminDocumentResponse { Success = false, Message = "The file " + filename + " could not be stored." };
            }
        }

        /// <summary>
        /// Documents other agencies have shared, newest first, with the standards they support.
        /// </summary>
        public List<SharedDocumentViewModel> GetSharedDocuments(Guid userLoginGuid)
        {
            var user = _GetUser(userLoginGuid);
            // Other agencies' shared, unarchived documents. ToList before Select runs the query
            // first so string.Join over standard short texts happens in memory.
            return _context.OsDocuments.Include(d => d.Agency).Include(d => d.OsStandardDocuments).ThenInclude(s => s.Standard)
                .Where(d => d.Share && !d.Disposed && d.AgencyId != user.AgencyId)
                .OrderByDescending(d => d.UploadDate).ToList()
                .Select(d => new SharedDocumentViewModel
                {
                    DocumentId = d.DocumentId,
                    Filename = d.Filename,
                    Standard = string.Join(", ", d.OsStandardDocuments.Select(s => s.Standard.ShortText)),
                    AgencyName = d.Agency.AgencyName,
                    AgencyPhone = d.Agency.AgencyPhone,
                    UploadDate = d.UploadDate
                }).ToList();
        }

        public ManageDocumentsViewModel GetManageDocumentsViewModel(GetDocumentsDTO getDocuments, Guid userLoginGuid)
        {
            var user = _GetUser(userLoginGuid);
            // A system administrator may look at the agency in AgencyID, falling back to their
            // own. Everyone else always sees their own agency.
            int agencyId = user.IsUserType(UserTypeEnum.SystemAdministrator) ? getDocuments.AgencyID ?? user.AgencyId : user.AgencyId;
            // Aggregate read-only users get the list with management and upload turned off.
            bool readOnly = user.IsUserType(UserTypeEnum.AggregateReadonly);
            var documentTypes = _context.OsDocumentTypes.OrderBy(t => t.Text).Select(t => new DocumentTypeViewModel { Id = t.Id, Text = t.Text }).ToList();

            var query = _context.OsDocuments.Include(d => d.Uploader).Include(d => d.OsStandardDocuments).ThenInclude(s => s.Standard)
                .Where(d => d.AgencyId == agencyId && d.IsAdminUpload != true);
            // A work type filter also keeps documents that have no work type.
            if (getDocuments.WorkTypeId > 0)
                query = query.Where(d => d.WorkTypeId == getDocuments.WorkTypeId || d.WorkTypeId == null);
            if (getDocuments.DiscretionaryRequestId > 0)
                query = query.Where(d => _context.DiscretionaryRequestDocuments.Any(r => r.DocumentId == d.DocumentId && r.DiscretionaryRequestId == getDocuments.DiscretionaryRequestId));
            // The query runs once here. The lookups below fetch the side tables for all these
            // documents in bulk instead of one query per document.
            var documents = query.ToList();

            var documentIds = documents.Select(d => d.DocumentId).ToList();
            var capDocumentIds = _context.CommunityActionPlanDocuments.Where(c => documentIds.Contains(c.DocumentId)).Select(c => c.DocumentId).ToList();
            var requests = _context.DiscretionaryRequestDocuments.Where(r => documentIds.Contains(r.DocumentId))
                .Join(_context.DiscretionaryRequests, r => r.DiscretionaryRequestId, q => q.Id, (r, q) => new { r.DocumentId, q.Name }).ToList();
            // Standards whose answer for this agency is approved, used to flag documents that
            // support an approved standard.
            var approvedStandardIds = _context.OsAnswers.Where(a => a.AgencyId == agencyId && a.Approved).Select(a => a.StandardId).ToList();
            var disposerIds = documents.Where(d => d.DisposedBy.HasValue).Select(d => d.DisposedBy.Value).ToList();
            // Only the users who archived a listed document, so each view model can show the name
            // without another query.
            var disposers = _context.Users.Where(u => disposerIds.Contains(u.UserId)).ToList();

            // View models are built for every document, archived or not. The selected document and
            // replacement candidates come from this full set, while the table is filtered below.
            var viewModels = documents.Select(d => _GetDocumentViewModel(d, getDocuments.SearchTerm, documentTypes, disposers, approvedStandardIds,
                capDocumentIds.Contains(d.DocumentId), requests.Where(r => r.DocumentId == d.DocumentId).Select(r => r.Name))).ToList();

            // In-memory filters. A DocumentTypeId of null or 0 means any type, and the trimmed
            // search term matches anywhere in the full name, ignoring case.
            var listed = viewModels.Where(d => d.Disposed == getDocuments.Disposed)
                .Where(d => !getDocuments.BoardMeetingMinutesOnly || d.IsBoardMeetingMinutes)
                .Where(d => getDocuments.DocumentTypeId == null || getDocuments.DocumentTypeId == 0 || d.DocumentTypeId == getDocuments.DocumentTypeId)
                .Where(d => string.IsNullOrWhiteSpace(getDocuments.SearchTerm) || d.Filename.Contains(getDocuments.SearchTerm.Trim(), StringComparison.OrdinalIgnoreCase));

            // SelectedDocument is null when the id is not among the agency's documents. The
            // replacements are the live documents other than the selected one, by name. A report
            // or request id that matches nothing gives an empty name.
            var model = new ManageDocumentsViewModel
            {
                Readonly = readOnly,
                DocumentManagementEnabled = !readOnly,
                UploadDocumentEnabled = !readOnly,
                Documents = _Sort(listed, getDocuments.SortColumn, getDocuments.SortDirection).ToList(),
                SelectedDocument = viewModels.SingleOrDefault(d => d.DocumentId == getDocuments.SelectedDocumentId),
                ReplacementDocuments = viewModels.Where(d => !d.Disposed && d.DocumentId != getDocuments.SelectedDocumentId).OrderBy(d => d.Filename).ToList(),
                Standards = new List<StandardViewModel>(),
                DocumentTypes = documentTypes,
                ReportName = _context.Reports.Where(r => r.ReportId == getDocuments.ReportId).Select(r => r.Name).SingleOrDefault() ?? "",
                DiscretionaryRequestName = _context.DiscretionaryRequests.Where(r => r.Id == getDocuments.DiscretionaryRequestId).Select(r => r.Name).SingleOrDefault() ?? ""
            };

            if (getDocuments.OrganizationalStandardsView)
            {
                // Single throws when the agency row is missing. Only standards of the agency's own
                // private or public kind are listed.
                bool isPrivate = _context.Agencies.Single(a => a.AgencyId == agencyId).IsPrivate;
                model.Standards = _context.OsStandards.Include(s => s.Category).Where(s => s.Private == isPrivate).OrderBy(s => s.Category.CategoryOrder).ThenBy(s => s.StandardOrder).ToList()
                    .Select(s => new StandardViewModel
                    {
                        StandardId = s.StandardId,
                        CategoryOrder = s.Category.CategoryOrder,
                        StandardOrder = s.StandardOrder,
                        AgencyId = agencyId,
                        IsAnnualReportStandard = s.AnnualReportStandard > 0,
                        StandardText = s.Text,
                        FullStandardText = s.Text,
                        StandardShortText = s.ShortText,
                        Required = s.Required,
                        Approved = approvedStandardIds.Contains(s.StandardId),
                        HelpText = s.HelpText,
                        Readonly = readOnly
                    }).ToList();
            }
            return model;
        }

        public void SaveDocument(SaveDocumentDTO saveDocument, Guid userLoginGuid)
        {
            var user = _GetUser(userLoginGuid);
            var document = _GetWritableDocument(saveDocument.DocumentId, user);
            if (document == null)
                return;
            // The links are loaded explicitly so the add, remove and reference steps below see
            // them.
            _context.Entry(document).Collection(d => d.OsStandardDocuments).Load();

            // Each change applies only when its field has a value, so a call can change just one
            // thing.
            if (saveDocument.IsBoardMeetingMinutes.HasValue)
                document.IsBoardMeetingMinutes = saveDocument.IsBoardMeetingMinutes;
            if (saveDocument.Shared.HasValue)
                document.Share = saveDocument.Shared.Value;
            if (saveDocument.ChangeDocumentTypeId.HasValue)
                document.DocumentTypeId = saveDocument.ChangeDocumentTypeId == 0 ? null : saveDocument.ChangeDocumentTypeId;
            // A standard already linked is skipped, so no duplicate link or log row is made.
            if (saveDocument.AddStandardId.HasValue && document.OsStandardDocuments.All(s => s.StandardId != saveDocument.AddStandardId))
                _AddToStandard(document, saveDocument.AddStandardId.Value, saveDocument.AddStandardReferenceText, user);
            if (saveDocument.RemoveStandardId.HasValue)
                _RemoveFromStandard(document, saveDocument.RemoveStandardId.Value, user);

            // A null or unlinked UpdateReferenceStandardId matches nothing. This runs after add
            // and remove, so a link added in the same call can have its reference set.
            var referenced = document.OsStandardDocuments.SingleOrDefault(s => s.StandardId == saveDocument.UpdateReferenceStandardId);
            if (referenced != null)
            {
                referenced.DocumentReference = saveDocument.UpdateReferenceText ?? "";
                _LogTransaction(referenced.StandardId, document, OSTransactionType.UpdateDocumentReference, user);
            }

            // The replacement takes the document's place in each of its standards; the replaced
            // document is archived.
            var replacement = saveDocument.ReplaceDocumentId.HasValue ? _GetWritableDocument(saveDocument.ReplaceDocumentId.Value, user) : null;
            // A document can't replace itself, and a replacement the user may not change is
            // ignored.
            if (replacement != null && replacement.DocumentId != document.DocumentId)
            {
                _context.Entry(replacement).Collection(d => d.OsStandardDocuments).Load();
                // Copied with ToList because _RemoveFromStandard changes the collection inside the
                // loop. A standard the replacement already has keeps its own reference text.
                foreach (var standardDocument in document.OsStandardDocuments.ToList())
                {
                    if (replacement.OsStandardDocuments.All(s => s.StandardId != standardDocument.StandardId))
                        _AddToStandard(replacement, standardDocument.StandardId, standardDocument.DocumentReference, user);
                    _RemoveFromStandard(document, standardDocument.StandardId, user);
                }
                // Replacing always archives the replaced document, even when archiving was not
                // asked for.
                saveDocument.ArchiveDocument = true;
            }

            // Archive is checked first, so when both archive and restore are set the document is
            // archived.
            if (saveDocument.ArchiveDocument)
            {
                document.Disposed = true;
                document.DisposalDate = DateTime.Now;
                document.DisposedBy = user.UserId;
            }
            else if (saveDocument.RestoreDocument)
            {
                document.Disposed = false;
                document.DisposalDate = null;
                document.DisposedBy = null;
            }
            _context.SaveChanges();
        }

        public async Task DeleteDocumentFromEcs(int documentId, User user)
        {
            // Does nothing for a missing document or one this user may not change.
            var document = _GetWritableDocument(documentId, user);
            if (document != null)
                await _GetEcsAdaptor().delete(document.EcsDocumentGuid);
        }

        public void DeleteDocumentFromDatabase(int documentId, User user)
        {
            var document = _GetWritableDocument(documentId, user);
            if (document == null)
                return;
            // Every row that refers to the document goes before the document itself. Help links
            // stay, with their DocumentId cleared. All of it is written by the one SaveChanges.
            _context.OsStandardDocuments.RemoveRange(_context.OsStandardDocuments.Where(s => s.DocumentId == documentId));
            _context.CommunityActionPlanDocuments.RemoveRange(_context.CommunityActionPlanDocuments.Where(c => c.DocumentId == documentId));
            _context.DiscretionaryRequestDocuments.RemoveRange(_context.DiscretionaryRequestDocuments.Where(r => r.DocumentId == documentId));
            _context.NewsAndNotesAttachments.RemoveRange(_context.NewsAndNotesAttachments.Where(a => a.OsDocumentId == documentId));
            foreach (var helpLink in _context.CoposHelpLinks.Where(l => l.DocumentId == documentId))
                helpLink.DocumentId = null;
            _context.OsDocuments.Remove(document);
            _context.SaveChanges();
        }

        private User _GetUser(Guid userLoginGuid)
        {
            return new User(_context).GetUserFromLoginGuid(userLoginGuid);
        }

        private ECSWebServiceAdaptor _GetEcsAdaptor()
        {
            // The settings are read and a new adaptor built on each call.
            var settings = _configuration.GetSection("Ecs");
            return new ECSWebServiceAdaptor(settings["ClientName"], settings["UserName"], settings["Password"], settings["RepositoryName"], settings["EndpointAddress"]);
        }

        /// <summary>
        /// A user reads the documents of the own agency, shared ones and administrator uploads; a
        /// system administrator reads every document.
        /// </summary>
        private OsDocument _GetReadableDocument(int documentId, User user)
        {
            var document = _context.OsDocuments.SingleOrDefault(d => d.DocumentId == documentId);
            if (document == null || user == null)
                return null;
            // Read access needs any one of these: system administrator, same agency, shared, or
            // administrator upload.
            bool readable = user.IsUserType(UserTypeEnum.SystemAdministrator) || document.AgencyId == user.AgencyId || document.Share || document.IsAdminUpload == true;
            return readable ? document : null;
        }

        /// <summary>
        /// A user changes the documents of the own agency, a system administrator every document;
        /// aggregate read-only users change none.
        /// </summary>
        private OsDocument _GetWritableDocument(int documentId, User user)
        {
            var document = _context.OsDocuments.SingleOrDefault(d => d.DocumentId == documentId);
            // Aggregate read-only is tested before the administrator check, so it wins over any
            // other type the user has.
            if (document == null || user == null || user.IsUserType(UserTypeEnum.AggregateReadonly))
                return null;
            return (user.IsUserType(UserTypeEnum.SystemAdministrator) || document.AgencyId == user.AgencyId) ? document : null;
        }

        private static bool _FilenameIsValid(string filename)
        {
            // The name part must not be blank, so ".pdf" fails. The explicit character list
            // rejects these characters even where the platform's invalid set is shorter.
            return !string.IsNullOrWhiteSpace(Path.GetFileNameWithoutExtension(filename)) && filename.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && filename.IndexOfAny(new[] { '\\', ':', '*', '?', '"', '<', '>', '|' }) < 0;
        }

        /// <summary>
        /// Names are unique among an agency's documents that are not archived, ignoring case.
        /// </summary>
        private bool _FilenameIsTaken(string filename, int agencyId, int? exceptDocumentId)
        {
            // A null exceptDocumentId excludes no document. Archived documents don't block a name,
            // and both sides are lower-cased so "Plan.PDF" collides with "plan.pdf".
            return _context.OsDocuments.Any(d => d.AgencyId == agencyId && !d.Disposed && d.DocumentId != exceptDocumentId && d.Filename.ToLower() == filename.ToLower());
        }

        /// <summary>
        /// Uploads the content to ECS (one folder per agency) and adds the document row.
        /// </summary>
        private async Task<OsDocument> _StoreDocument(string filename, byte[] fileBytes, int agencyId, User user, int? workTypeId)
        {
            // The content type comes from the extension, with a generic binary type when it is
            // unknown.
            if (!new FileExtensionContentTypeProvider().TryGetContentType(filename, out string mimeType))
                mimeType = "application/octet-stream";
            var properties = new List<Property> { new Property { name = "AgencyId", type = PropertyType.INTEGER, value = agencyId.ToString() } };
            // Stored in a folder per agency. The upload comes before the row is added, so a failed
            // upload leaves no row.
            string ecsId = await _GetEcsAdaptor().upload(filename, "/COPOS/" + agencyId, filename, "Document", mimeType, fileBytes, properties);

            var document = new OsDocument
            {
                Filename = filename,
                EcsDocumentGuid = ecsId,
                AgencyId = agencyId,
                UploaderId = user.UserId,
                UploadDate = DateTime.Now,
                WorkTypeId = workTypeId,
                Disposed = false,
                Share = false,
                IsAdminUpload = false
            };
            _context.OsDocuments.Add(document);
            // Saved here so the caller gets a DocumentId to link to.
            _context.SaveChanges();
            return document;
        }

        private async Task _UploadReportToStandards(int? agencyId, int reportId, int? workPlanReportId, string filename, string filePath, List<int> standardIds, Guid userLoginGuid)
        {
            var user = _GetUser(userLoginGuid);
            // An unknown report throws before anything is uploaded.
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            // Without an agency id the document goes to the user's agency, under the report's work
            // type.
            var document = await _StoreDocument(filename, File.ReadAllBytes(filePath), agencyId ?? user.AgencyId, user, report.WorkTypeId);
            document.WorkPlanReportId = workPlanReportId;
            // Status comes from whether any standards were found. Each link below sets Assigned
            // again, and the report name becomes its reference text.
            document.Status = (int)(standardIds.Count > 0 ? OsDocumentStatus.Assigned : OsDocumentStatus.Unassigned);
            foreach (int standardId in standardIds)
                _AddToStandard(document, standardId, report.Name, user);
            _context.SaveChanges();
        }

        private void _AddToStandard(OsDocument document, int standardId, string referenceText, User user)
        {
            // Uses the document's DocumentId, so the document must already be saved. The link and
            // log row are only added here and are written by the caller's SaveChanges.
            document.OsStandardDocuments.Add(new OsStandardDocument { StandardId = standardId, DocumentId = document.DocumentId, DocumentReference = referenceText ?? "" });
            document.Status = (int)OsDocumentStatus.Assigned;
            _LogTransaction(standardId, document, OSTransactionType.AddDocument, user);
        }

        private void _RemoveFromStandard(OsDocument document, int standardId, User user)
        {
            // Nothing is done when the document is not linked to that standard.
            var standardDocument = document.OsStandardDocuments.SingleOrDefault(s => s.StandardId == standardId);
            if (standardDocument == null)
                return;
            document.OsStandardDocuments.Remove(standardDocument);
            // Removed from the loaded collection, so the count below is right, and from the set,
            // so the row is deleted.
            _context.OsStandardDocuments.Remove(standardDocument);
            // Unassigned only when the last link goes. A document with two links stays Assigned
            // after one is removed.
            if (document.OsStandardDocuments.Count == 0)
                document.Status = (int)OsDocumentStatus.Unassigned;
            _LogTransaction(standardId, document, OSTransactionType.RemoveDocument, user);
        }

        private void _LogTransaction(int standardId, OsDocument document, OSTransactionType transactionType, User user)
        {
            // Records the filename as it is at the time of the change.
            _context.OsTransLogs.Add(new OsTransLog { StandardId = standardId, AgencyId = document.AgencyId, UserId = user.UserId, TransTypeId = (int)transactionType, Date = DateTime.Now, Value = document.Filename });
        }

        private static IEnumerable<DocumentViewModel> _Sort(IEnumerable<DocumentViewModel> documents, string sortColumn, string sortDirection)
        {
            // An unknown or null column sorts by lower-cased filename.
            Func<DocumentViewModel, object> key = (sortColumn ?? "").ToLowerInvariant() switch
            {
                "uploaddate" => d => d.UploadDate,
                "uploadername" => d => d.UploaderNameTableDisplay,
                "documenttype" => d => d.DocumentTypeText,
                "status" => d => d.StatusText,
                "standards" => d => d.StandardText,
                _ => d => d.Filename.ToLowerInvariant()
            };
            // Only "desc", in any case, sorts descending; any other value sorts ascending.
            return string.Equals(sortDirection, "desc", StringComparison.OrdinalIgnoreCase) ? documents.OrderByDescending(key) : documents.OrderBy(key);
        }

        private static DocumentViewModel _GetDocumentViewModel(OsDocument d, string searchTerm, List<DocumentTypeViewModel> documentTypes, List<User> disposers, List<int> approvedStandardIds, bool inCommunityActionPlan, IEnumerable<string> discretionaryRequests)
        {
            // Linked standards by StandardOrder alone, joined into one short-text list and into
            // the associated items. The community action plan and request names follow them.
            var standards = d.OsStandardDocuments.OrderBy(s => s.Standard.StandardOrder).ToList();
            string standardText = string.Join(", ", standards.Select(s => s.Standard.ShortText));
            var associatedItems = standards.Select(s => "Standard " + s.Standard.ShortText).ToList();
            if (inCommunityActionPlan)
                associatedItems.Add("Community Action Plan");
            associatedItems.AddRange(discretionaryRequests.Select(name => "Discretionary Request: " + name));
            var status = d.Status.HasValue ? (OsDocumentStatus?)d.Status.Value : null;

            // A name longer than 80 characters is cut to 77 plus "...", exactly 80. A null or
            // unknown status gives empty texts. "Assigned to a standard" is used for one link, and
            // "Assigned to 3 standards" for three.
            return new DocumentViewModel
            {
                DocumentId = d.DocumentId,
                Filename = d.Filename,
                FilenameWithoutExtension = Path.GetFileNameWithoutExtension(d.Filename),
                Extension = Path.GetExtension(d.Filename),
                TruncatedFilename = d.Filename.Length > 80 ? d.Filename.Substring(0, 77) + "..." : d.Filename,
                HighlightedFilename = _Highlight(d.Filename, searchTerm),
                FileType = Path.GetExtension(d.Filename).TrimStart('.').ToUpperInvariant(),
                UploadDate = d.UploadDate,
                Standards = standards.Select(s => new StandardDocumentViewModel { StandardId = s.StandardId, DocumentId = d.DocumentId, Filename = d.Filename, ReferenceText = s.DocumentReference, Uploaded = d.UploadDate, DocumentTypeId = d.DocumentTypeId }).ToList(),
                Disposed = d.Disposed,
                DisposedBy = disposers.SingleOrDefault(u => u.UserId == d.DisposedBy)?.GetFullName() ?? "",
                DisposalDate = d.DisposalDate,
                IsBoardMeetingMinutes = d.IsBoardMeetingMinutes == true,
                Shared = d.Share,
                UploaderName = d.Uploader?.GetFullName() ?? "",
                UploaderNameTableDisplay = d.Uploader?.GetLastNameCommaFirstName() ?? "",
                DocumentTypeId = d.DocumentTypeId,
                DocumentTypeText = documentTypes.SingleOrDefault(t => t.Id == d.DocumentTypeId)?.Text ?? "",
                Status = d.Status,
                StatusText = status switch
                {
                    OsDocumentStatus.PendingAssignment => "Pending Assignment",
                    OsDocumentStatus.Assigned => "Assigned",
                    OsDocumentStatus.InProgress => "In Progress",
                    OsDocumentStatus.Unassigned => "Unassigned",
                    _ => ""
                },
                StatusLongText = status switch
                {
                    OsDocumentStatus.PendingAssignment => "Uploaded, waiting to be assigned to a standard",
                    OsDocumentStatus.Assigned => "Assigned to " + (standards.Count == 1 ? "a standard" : standards.Count + " standards"),
                    OsDocumentStatus.InProgress => "Assignment to standards in progress",
                    OsDocumentStatus.Unassigned => "Not assigned to any standard",
                    _ => ""
                },
                AssociatedItems = string.Join(", ", associatedItems),
                IsAssociatedWithCommunityActionPlan = inCommunityActionPlan,
                StandardText = standardText,
                AssociatedWithApprovedStandards = standards.Any(s => approvedStandardIds.Contains(s.StandardId))
            };
        }

        /// <summary>
        /// The name HTML-encoded, with each occurrence of the search term in a mark element.
        /// </summary>
        private static string _Highlight(string filename, string searchTerm)
        {
            // An empty or blank term gives the plain encoded name.
            string term = (searchTerm ?? "").Trim();
            if (term == "")
                return WebUtility.HtmlEncode(filename);
            var parts = new List<string>();
            int start = 0, index;
            // The search resumes after each match, so matches don't overlap: "aaa" with "aa" marks
            // the first two letters and leaves the last "a".
            while ((index = filename.IndexOf(term, start, StringComparison.OrdinalIgnoreCase)) >= 0)
            {
                // Each piece is encoded separately so the mark tags stay markup. The name's own
                // casing is kept: "Plan & plan.pdf" with "plan" gives "<mark>Plan</mark> &amp;
                // <mark>plan</mark>.pdf".
                parts.Add(WebUtility.HtmlEncode(filename.Substring(start, index - start)) + "<mark>" + WebUtility.HtmlEncode(filename.Substring(index, term.Length)) + "</mark>");
                start = index + term.Length;
            }
            parts.Add(WebUtility.HtmlEncode(filename.Substring(start)));
            return string.Concat(parts);
        }
    }
}

/*
 * Makes report PDFs for the user identified by a login GUID, written through the PDF service into
 * DirectoryRoot/reports/{userId}. The HTML route prints the page, appends linked PDF documents,
 * optionally stores the result as documents and mails it, then returns the file name. The URL
 * routes print one of the site's pages with the user's token and then either mail the file or open
 * it for download. DownloadGeneratedReport later reopens a file by that returned name from the
 * same folder.
 */
using COPOSWeb.Enums;
using COPOSWeb.ExtensionMethods;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.Service.EmailService;
using COPOSWeb.Repository.Service.PdfGeneratorService;

namespace COPOSWeb.Repository.Service.ReportGenerationService
{
    /// <summary>
    /// Report files: a printed page's HTML, or a page's address, made into a PDF in a folder of the
    /// user who asked for it (reports/{userId} under DirectoryRoot), from where it is downloaded,
    /// mailed, or stored as the agency's document.
    /// </summary>
    public class ReportGenerationService : IReportGenerationService
    {
        /// <summary>
        /// Used to find the user and the documents linked to a report or a discretionary request.
        /// </summary>
        private readonly COPOSWebContext _context;
        private readonly IConfiguration _configuration;
        private readonly IPdfGeneratorService _pdfGeneratorService;
        /// <summary>
        /// Downloads the attachments to append and stores finished reports as documents.
        /// </summary>
        private readonly IOsDocumentService _osDocumentService;
        private readonly IEmailService _emailService;

        public ReportGenerationService(COPOSWebContext context, IConfiguration configuration, IPdfGeneratorService pdfGeneratorService, IOsDocumentService osDocumentService, IEmailService emailService)
        {
            _context = context;
            _configuration = configuration;
            _pdfGeneratorService = pdfGeneratorService;
            _osDocumentService = osDocumentService;
            _emailService = emailService;
        }

        /// <summary>
        /// Makes the PDF, appends the community action plan's or the discretionary request's PDF
        /// documents where asked, stores it as the agency's document where a ...ForOsDocuments flag
        /// is set, mails it where Email is set, and returns its filename.
        /// </summary>
        public string GenerateReportFromHtml(string html, GenerateReportDTO generateReportDto, Guid userLoginGuid)
        {
            // Resolving the user first means an unknown GUID throws before any file is made.
            var user = _GetUser(userLoginGuid);
            // The normalised name is used for the file on disk, for every upload, and as the
            // return value, so a later download finds the same file.
            string filename = _GetPdfFilename(generateReportDto.Filename);
            // The header shows the requested Filename as given, before normalisation; the page
            // size is always Letter.
            string path = _pdfGeneratorService.GeneratePdf(new PdfGenerationParameters
            {
                Html = html,
                Filename = filename,
                Filepath = _GetUserDirectory(user),
                PageOrientation = generateReportDto.PageOrientation,
                PageSize = "Letter",
                DrawHeaderAndFooter = true,
                HeaderText = generateReportDto.Filename
            });

            // Both link tables can contribute when both flags are set.
            var documentIds = new List<int>();
            // Plan documents are looked up only when both AgencyId and ReportId are given.
            if (generateReportDto.AttachCommunityActionPlanDocuments && generateReportDto.AgencyId != null && generateReportDto.ReportId != null)
                documentIds.AddRange(_context.CommunityActionPlanDocuments.Where(d => d.AgencyId == generateReportDto.AgencyId && d.ReportId == generateReportDto.ReportId).Select(d => d.DocumentId));
            if (generateReportDto.AttachDiscretionaryDocuments && generateReportDto.DiscretionaryRequestId != null)
                documentIds.AddRange(_context.DiscretionaryRequestDocuments.Where(d => d.DiscretionaryRequestId == generateReportDto.DiscretionaryRequestId).Select(d => d.DocumentId));
            // Contains collapses duplicate ids, so a document linked in both places is appended
            // once. Disposed documents are excluded. After the first ToList the extension check
            // runs in memory on the loaded rows, keeping only .pdf names in filename order, which
            // sets the append order.
            var attachments = _context.OsDocuments.Where(d => documentIds.Contains(d.DocumentId) && !d.Disposed).OrderBy(d => d.Filename).ToList()
                .Where(d => Path.GetExtension(d.Filename).Equals(".pdf", StringComparison.OrdinalIgnoreCase)).ToList();
            if (attachments.Any())
            {
                var files = new List<string>();
                foreach (var document in attachments)
                {
                    // A document whose download comes back null is skipped. Each one is copied to
                    // a uniquely named temporary file, because AppendPdfs reads from paths.
                    using var stream = _osDocumentService.DownloadOsDocumentAsync(document.DocumentId, userLoginGuid).GetAwaiter().GetResult();
                    if (stream == null) continue;
                    string file = Path.Combine(Path.GetTempPath(), "copos-append-" + Guid.NewGuid().ToString("N") + ".pdf");
                    File.WriteAllBytes(file, stream.ToArray());
                    files.Add(file);
                }
                // Passing true deletes the temporary copies once the merged report has been saved.
                _pdfGeneratorService.AppendPdfs(path, files, true);
            }

            // The request's agency wins; with none, the user's own agency is used, e.g. AgencyId
            // null and a user in agency 12 gives 12.
            int agencyId = generateReportDto.AgencyId ?? user.AgencyId;
            // Each storing step is independent and more than one may run; all of them upload the
            // file with the attachments already appended.
            if (generateReportDto.ProductionPlanForOsDocuments && generateReportDto.ProductionPlanId != null)
                _osDocumentService.UploadProductionPlan(agencyId, generateReportDto.ProductionPlanId.Value, filename, path, userLoginGuid).GetAwaiter().GetResult();
            if (generateReportDto.WorkPlanForOsDocuments && generateReportDto.ReportId != null)
                _osDocumentService.UploadFullWorkPlanAndAssociateWithWorkPlanStandard(agencyId, generateReportDto.ReportId.Value, filename, path, userLoginGuid).GetAwaiter().GetResult();
            if (generateReportDto.FullReportForOsDocuments && generateReportDto.ReportId != null)
                _osDocumentService.UploadFullReportAndAssociateWithFullReportStandard(agencyId, generateReportDto.ReportId.Value, filename, path, userLoginGuid).GetAwaiter().GetResult();
            if (generateReportDto.ForOsDocuments && generateReportDto.DiscretionaryRequestId != null)
            {
                // A production plan id marks the document as WAP; without one it is CSBG.
                int workTypeId = generateReportDto.ProductionPlanId != null ? (int)WorkTypeEnum.WAP : (int)WorkTypeEnum.CSBG;
                _osDocumentService.UploadOsDocument(false, null, (int)OsDocumentStatus.PendingAssignment, filename, "", 0, 0, 0, null, workTypeId, File.ReadAllBytes(path), user).GetAwaiter().GetResult();
            }

            // Mailing comes last, so the attachment includes the appended pages.
            if (generateReportDto.Email)
                _EmailReport(path, user);
            return filename;
        }

        public void EmailReportFromUrl(string url, string filename, Guid userLoginGuid)
        {
            var user = _GetUser(userLoginGuid);
            // The file is made and mailed in one call; nothing is returned to the caller.
            _EmailReport(_GenerateReportFromUrl(url, filename, user, userLoginGuid), user);
        }

        public FileStream DownloadReportFromUrl(string url, string filename, Guid userLoginGuid)
        {
            var user = _GetUser(userLoginGuid);
            // The caller owns the returned stream; the file stays in the user's folder.
            return File.OpenRead(_GenerateReportFromUrl(url, filename, user, userLoginGuid));
        }

        /// <summary>
        /// A file the user made earlier; null when the user has no file of that name.
        /// </summary>
        public FileStream DownloadGeneratedReport(string filename, Guid userLoginGuid)
        {
            // GetFileName strips any directory parts, so "../7/x.pdf" looks only for "x.pdf" in
            // this user's folder. A null name resolves to the folder itself, which File.Exists
            // rejects, giving null.
            string path = Path.Combine(_GetUserDirectory(_GetUser(userLoginGuid)), Path.GetFileName(filename ?? ""));
            return File.Exists(path) ? File.OpenRead(path) : null;
        }

        /// <summary>
        /// The address is the site's own (a path under CoposUrl); the page is opened with the user's
        /// login token in its query, as the browser that prints it holds no cookies.
        /// </summary>
        private string _GenerateReportFromUrl(string url, string filename, User user, Guid userLoginGuid)
        {
            // A well-formed absolute address is used unchanged; a relative one is joined to
            // CoposUrl with a single slash however either side is written.
            string address = Uri.IsWellFormedUriString(url, UriKind.Absolute) ? url : (_configuration["CoposUrl"] ?? "").TrimEnd('/') + "/" + url.TrimStart('/');
            // The token goes after & when a query already exists, e.g. "page?id=3" becomes
            // "page?id=3&userLoginGuid=...".
            address += (address.Contains('?') ? "&" : "?") + "userLoginGuid=" + userLoginGuid;
            string pdfFilename = _GetPdfFilename(filename);
            // The header drops a trailing ".pdf" in any case, so "Roster.pdf" prints as "Roster";
            // orientation is always portrait.
            return _pdfGeneratorService.GeneratePdf(new PdfGenerationParameters
            {
                Url = address,
                Filename = pdfFilename,
                Filepath = _GetUserDirectory(user),
                PageOrientation = "Portrait",
                PageSize = "Letter",
                DrawHeaderAndFooter = true,
                HeaderText = filename.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) ? filename[..^4] : filename
            });
        }

        private void _EmailReport(string path, User user)
        {
            // Subject and body name only the file, not the folder it sits in.
            string filename = Path.GetFileName(path);
            _emailService.SendEmail(new EmailParams
            {
                Recipients = new List<string> { user.Email },
                Subject = "COPOS Report: " + filename,
                ToName = user.GetFullName(),
                Body = "The report " + filename + " is attached.",
                AttachmentPaths = new List<string> { path },
                Signature = true
            });
        }

        private static string _GetPdfFilename(string filename)
        {
            // A blank name becomes a default report name; others are trimmed, and ".pdf" is added
            // unless already present in any case, e.g. "Budget " gives "Budget.pdf" before
            // FixFilename is applied.
            string name = string.IsNullOrWhiteSpace(filename) ? "COPOS Report" : filename.Trim();
            return (name.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) ? name : name + ".pdf").FixFilename();
        }

        /// <summary>
        /// One folder per user id; GeneratePdf creates it on first use.
        /// </summary>
        private string _GetUserDirectory(User user) =>
            Path.Combine(_configuration.GetValue<string>("DirectoryRoot") ?? Path.GetTempPath(), "reports", user.UserId.ToString());

        private User _GetUser(Guid userLoginGuid)
        {
            // An unknown login GUID throws, so no later step has to handle a missing user.
            var user = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            if (user == null) throw new Exception("User Not Found");
            return user;
        }
    }
}

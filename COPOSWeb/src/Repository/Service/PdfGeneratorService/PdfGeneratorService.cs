/*
 * Makes PDF files from HTML or from a page address by launching a headless Chromium through
 * PuppeteerSharp, and merges PDF files with PDFsharp. GeneratePdf blocks on the async worker,
 * which writes the file into the requested folder (or DirectoryRoot/reports) and returns its
 * absolute path. The agreement method builds its HTML from a page under wwwroot, prints it through
 * GeneratePdf and only then mails the file. AppendPdfs rewrites the source file in place and can
 * delete the files it copied from.
 */
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.Service.EmailService;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using PuppeteerSharp;
using PuppeteerSharp.Media;

namespace COPOSWeb.Repository.Service.PdfGeneratorService
{
    /// <summary>
    /// Writes PDF files with the chromium found at the setting Pdf:ChromiumPath (no browser is
    /// downloaded), driven through PuppeteerSharp, and appends PDF files with PDFsharp. The page's
    /// own scripts do not run while it is printed; a page that does not answer OK makes no file.
    /// </summary>
    public class PdfGeneratorService : IPdfGeneratorService
    {
        /// <summary>
        /// Supplies Pdf:ChromiumPath and DirectoryRoot; the web root comes from the environment
        /// below, and the mail service is used only for agreements.
        /// </summary>
        private readonly IConfiguration _configuration;
        private readonly IEmailService _emailService;
        private readonly IWebHostEnvironment _environment;

        public PdfGeneratorService(IConfiguration configuration, IEmailService emailService, IWebHostEnvironment environment)
        {
            _configuration = configuration;
            _emailService = emailService;
            _environment = environment;
        }

        public string GeneratePdf(PdfGenerationParameters pdf)
        {
            // Blocks the calling thread until the browser has written the file;
            // GetAwaiter().GetResult() rethrows the worker's own exception rather than wrapping
            // it.
            return _GeneratePdfAsync(pdf).GetAwaiter().GetResult();
        }

        private async Task<string> _GeneratePdfAsync(PdfGenerationParameters pdf)
        {
            // An empty Filepath falls back to DirectoryRoot/reports, e.g. DirectoryRoot "/data"
            // gives "/data/reports". CreateDirectory makes any missing levels, leaves an existing
            // folder as it is, and returns it so FullName is absolute.
            string directory = Directory.CreateDirectory(string.IsNullOrEmpty(pdf.Filepath) ? Path.Combine(_GetDirectoryRoot(), "reports") : pdf.Filepath).FullName;
            string path = Path.Combine(directory, pdf.Filename);

            // With no configured path, /usr/bin/chromium is used; --disable-dev-shm-usage makes
            // Chromium keep shared memory in temporary files instead of /dev/shm.
            var launchOptions = new LaunchOptions
            {
                Headless = true,
                ExecutablePath = _configuration["Pdf:ChromiumPath"] ?? "/usr/bin/chromium",
                Args = new[] { "--no-sandbox", "--disable-gpu", "--disable-dev-shm-usage" }
            };
            // A new browser is launched for every PDF, and await using closes it and the page even
            // when navigation or printing throws.
            await using var browser = await Puppeteer.LaunchAsync(launchOptions);
            await using var page = await browser.NewPageAsync();
            // This is set before any content is loaded, so it already applies to the loaded
            // document.
            await page.SetJavaScriptEnabledAsync(false);
            // A Url takes precedence over Html when both are set; with neither, an empty page is
            // printed.
            if (!string.IsNullOrEmpty(pdf.Url))
            {
                var response = await page.GoToAsync(pdf.Url, WaitUntilNavigation.Load);
                // A null or non-success response throws before PdfAsync, so no file is written;
                // the message shows no status when the response is null.
                if (response == null || !response.Ok)
                    throw new Exception("The report could not be made: its page answered " + (int?)response?.Status + ".");
            }
            else
                await page.SetContentAsync(pdf.Html ?? "", new NavigationOptions { WaitUntil = new[] { WaitUntilNavigation.Load } });

            // Only a case-insensitive "Landscape" turns the page; null or any other value prints
            // portrait.
            var options = new PdfOptions
            {
                Landscape = string.Equals(pdf.PageOrientation, "Landscape", StringComparison.OrdinalIgnoreCase),
                PrintBackground = true,
                MarginOptions = new MarginOptions { Top = "0.6in", Bottom = "0.6in", Left = "0.4in", Right = "0.4in" }
            };
            // An explicit PageWidth replaces the paper format. Otherwise the size is lower-cased
            // and matched, e.g. "A4" gives A4, while null or an unknown name gives Letter.
            if (!string.IsNullOrEmpty(pdf.PageWidth))
                options.Width = pdf.PageWidth;
            else
                options.Format = pdf.PageSize?.ToLowerInvariant() switch
                {
                    "legal" => PaperFormat.Legal,
                    "a4" => PaperFormat.A4,
                    "tabloid" => PaperFormat.Tabloid,
                    _ => PaperFormat.Letter
                };
            // The header text is HTML-encoded so a title shows as plain text, and Chromium fills
            // the pageNumber and totalPages spans, giving e.g. "Page 2 of 5".
            if (pdf.DrawHeaderAndFooter)
            {
                options.DisplayHeaderFooter = true;
                options.HeaderTemplate = "<div style='font-size: 8px; width: 100%; text-align: center;'>" + System.Net.WebUtility.HtmlEncode(pdf.HeaderText ?? "") + "</div>";
                options.FooterTemplate = "<div style='font-size: 8px; width: 100%; text-align: center;'>Page <span class='pageNumber'></span> of <span class='totalPages'></span></div>";
            }
            await page.PdfAsync(path, options);
            return path;
        }

        /// <summary>
        /// The agreement in force (its page under wwwroot) with the user's name and the date of
        /// signing below it, as a PDF mailed to the user.
        /// </summary>
        public string GenerateAndEmailSignedUserAgreement(UserAgreementInfo agreement, User user)
        {
            // The leading slash is trimmed because Path.Combine would otherwise drop the web root
            // for a rooted second part, so "/agreements/a.html" resolves under wwwroot. A missing
            // file leaves the HTML empty, and the PDF then holds only the signature.
            string agreementFile = Path.Combine(_environment.WebRootPath ?? "", (agreement.FilePath ?? "").TrimStart('/'));
            string agreementHtml = File.Exists(agreementFile) ? File.ReadAllText(agreementFile) : "";
            // The name and user name are encoded so they print as text; the time is the server's
            // local clock.
            string signature = "<div style='margin-top: 2em;'><p>Agreed to by <b>" + System.Net.WebUtility.HtmlEncode(user.GetFullName()) + "</b> (" + System.Net.WebUtility.HtmlEncode(user.UserName)
                + ") on " + DateTime.Now.ToString("MM/dd/yyyy h:mm tt") + ".</p></div>";
            // LastIndexOf puts the signature just before the final closing body tag, whatever its
            // case; without such a tag it is appended at the end.
            int bodyEnd = agreementHtml.LastIndexOf("</body>", StringComparison.OrdinalIgnoreCase);
            string html = bodyEnd >= 0 ? agreementHtml.Insert(bodyEnd, signature) : agreementHtml + signature;

            // The filename joins the user id with a timestamp to the second, in the agreements
            // folder under DirectoryRoot/reports.
            string path = GeneratePdf(new PdfGenerationParameters
            {
                Html = html,
                Filename = "COPOS User Agreement " + user.UserId + " " + DateTime.Now.ToString("yyyyMMddHHmmss") + ".pdf",
                Filepath = Path.Combine(_GetDirectoryRoot(), "reports", "agreements"),
                PageOrientation = "Portrait",
                PageSize = "Letter"
            });
            // The mail goes out only after the PDF exists, since a failed GeneratePdf throws
            // before this point.
            _emailService.SendEmail(new EmailParams
            {
                Recipients = new List<string> { user.Email },
                Subject = "COPOS User Agreement",
                ToName = user.GetFullName(),
                Body = "Attached is the COPOS user agreement you agreed to on " + DateTime.Now.ToString("MM/dd/yyyy") + ".",
                AttachmentPaths = new List<string> { path },
                Signature = true
            });
            return path;
        }

        /// <summary>
        /// Adds every page of the files to append, in order, to the end of the source file.
        /// </summary>
        public string AppendPdfs(string sourceFilePath, List<string> filesToAppend, bool deleteAppendedFiles)
        {
            // Modify mode lets the source be saved back; PDFsharp requires Import mode for a
            // document whose pages are copied into another. Each appended file is closed once its
            // pages have been added.
            using (var source = PdfReader.Open(sourceFilePath, PdfDocumentOpenMode.Modify))
            {
                foreach (var file in filesToAppend)
                {
                    using var appended = PdfReader.Open(file, PdfDocumentOpenMode.Import);
                    foreach (PdfPage page in appended.Pages)
                        source.AddPage(page);
                }
                // Saved over the original path; if any file fails to open, the exception leaves
                // the source unsaved. An empty list just re-saves the source.
                source.Save(sourceFilePath);
            }
            // Deletion happens only after a successful save, so a failed merge keeps the inputs.
            if (deleteAppendedFiles)
                foreach (var file in filesToAppend)
                    File.Delete(file);
            return sourceFilePath;
        }

        /// <summary>
        /// The same root fallback is used by the report service for its per-user folders.
        /// </summary>
        private string _GetDirectoryRoot() => _configuration.GetValue<string>("DirectoryRoot") ?? Path.GetTempPath();
    }
}

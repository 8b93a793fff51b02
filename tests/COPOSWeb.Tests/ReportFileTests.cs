/*
 * Exercises report file generation against a real listener. ReportFileFactory starts Kestrel and
 * points report storage at a temporary directory, so PDFs printed from the program's own pages
 * land where the tests can inspect them. Each test fetches a print page and posts the
 * generateReport object embedded in it, plus the page's HTML, back to the ReportGeneration API. It
 * then reads the PDF's words with PdfPig, either from the download endpoint or from the .eml files
 * in the mail path. One test checks that a print address answering an error leaves no file or mail
 * behind.
 */
using System.Net;
using System.Text.RegularExpressions;
using System.Text.Json.Nodes;
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using Microsoft.AspNetCore.Hosting;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace COPOSWeb.Tests;

/// <summary>
/// The ECS stand-in and mail of DocumentFactory, with the report files under a DirectoryRoot of
/// its own. The PDF files are written by the chromium at /usr/bin/chromium (scripts/setup.sh),
/// which reaches the program's pages on the Kestrel server this factory starts.
/// </summary>
public class ReportFileFactory : DocumentFactory
{
    /// <summary>
    /// A new directory name for each factory instance keeps report files apart between runs.
    /// Dispose deletes it together with its contents.
    /// </summary>
    public string DirectoryRoot { get; } = Path.Combine(Path.GetTempPath(), "copos-reports-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// Port 0 lets the operating system pick a free port for the listener.
    /// </summary>
    public ReportFileFactory() => UseKestrel(0);

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        base.ConfigureWebHost(builder);
        // This is set after the base configuration, so this directory replaces any DirectoryRoot
        // set there.
        builder.UseSetting("DirectoryRoot", DirectoryRoot);
    }

    protected override void Dispose(bool disposing)
    {
        // The server is disposed before the directory is removed.
        base.Dispose(disposing);
        if (Directory.Exists(DirectoryRoot)) Directory.Delete(DirectoryRoot, true);
    }
}

public class ReportFileTests : IClassFixture<ReportFileFactory>
{
    private readonly ReportFileFactory _factory;

    public ReportFileTests(ReportFileFactory factory) => _factory = factory;

    /// <summary>
    /// Words on a page are joined by single spaces and pages by newlines, so a multi-word phrase
    /// can be matched only while it stays on one page.
    /// </summary>
    private static string _Text(byte[] pdf)
    {
        using var document = PdfDocument.Open(pdf);
        return string.Join("\n", document.GetPages().Select(p => string.Join(" ", p.GetWords().Select(w => w.Text))));
    }

    /// <summary>
    /// What the printed page's script does: its HTML and the GenerateReportDTO it holds go to the
    /// ReportGeneration API, which answers the file's name.
    /// </summary>
    private static async Task<string> _PrintAndGenerate(HttpClient client, string printUrl)
    {
        string html = await client.GetStringAsync(printUrl);
        // The lazy match stops at the first '});', and '.' does not cross line breaks, so the
        // object must sit on a single line of the page.
        var generateReport = JsonNode.Parse(Regex.Match(html, @"let generateReport = (\{.*?\});").Groups[1].Value)!.AsObject();
        // Null-valued properties are dropped and the rest are sent as strings. The page's own HTML
        // goes along as the html field.
        var fields = generateReport.Where(p => p.Value != null).Select(p => KeyValuePair.Create(p.Key, p.Value!.ToString())).Append(KeyValuePair.Create("html", html));
        var response = await client.PostAsync("/api/ReportGeneration/GenerateReportFromHtml", new FormUrlEncodedContent(fields));
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        // The API answers with the generated file's name as plain text, which the callers use to
        // download the file or to match it against the mail.
        return await response.Content.ReadAsStringAsync();
    }

    [Fact]
    public async Task ProcessedProductionPlanIsPrintedToAPdfWithItsBudgetAndStoredAmongTheAgencyDocuments()
    {
        var plan = WapPlan.Add(_factory);
        var agency = plan.Client(_factory, UserTypeEnum.ExecutiveDirector, out _);
        // 4,321 is later looked for in the PDF in its printed form, $4,321.
        await WapPlan.Post(agency, "SaveWapBudgetItem", plan.Item(plan.MaterialsId, 4321));
        var admin = plan.Client(_factory, UserTypeEnum.SystemAdministrator, out _);

        // The administrator prints with productionPlanForOSDocuments=true. The test then expects
        // an OsDocument row keyed by the plan id, holding the same file name.
        string filename = await _PrintAndGenerate(admin, $"/Auth/PrintReport?productionPlanId={plan.PlanId}&agencyId={plan.Agency.AgencyId}&productionPlanForOSDocuments=true");
        // The file name is escaped because it is sent as a query value and may contain spaces or
        // other reserved characters.
        var download = await admin.GetAsync("/api/ReportGeneration/DownloadGeneratedReport?filename=" + Uri.EscapeDataString(filename));
        Assert.Equal(HttpStatusCode.OK, download.StatusCode);
        string text = _Text(await download.Content.ReadAsByteArrayAsync());
        Assert.Contains("PY2025 Budget", text);
        Assert.Contains(plan.Agency.AgencyName, text);
        Assert.Contains("$4,321", text);

        var stored = _factory.WithContext(c => c.OsDocuments.Single(d => d.ProductionPlanSubmittedId == plan.PlanId));
        Assert.Equal((plan.Agency.AgencyId, filename), (stored.AgencyId, stored.Filename));
        // The file is the one who made it: another user of the same name finds nothing.
        Assert.Equal(HttpStatusCode.NotFound, (await agency.GetAsync("/api/ReportGeneration/DownloadGeneratedReport?filename=" + Uri.EscapeDataString(filename))).StatusCode);
    }

    [Fact]
    public async Task MailedDiscretionaryRequestCarriesItsPdfWithItsAttachedPdfDocumentsAppended()
    {
        var agency = _factory.AddAgency("Request Agency");
        var (user, token) = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.ExecutiveDirector, "requester" + Guid.NewGuid().ToString("N")[..6]);
        int requestId = _factory.WithContext(c =>
        {
            var report = new Report { Name = "2025 CSBG", WorkTypeId = (int)WorkTypeEnum.CSBG, AllowDiscretionaryRequests = true, CurrentQuarter = 1 };
            c.Reports.Add(report);
            c.SaveChanges();
            var request = new DiscretionaryRequest { AgencyId = agency.AgencyId, ReportId = report.ReportId, Name = "Mobile Food Pantry", Amount = 7500, Status = (int)DiscretionaryRequestStatus.Submitted, AgencyComments = "A van for the rural routes." };
            // Reflection sets every string property still null to an empty string, so only the
            // named fields carry content into the printed request.
            foreach (var property in typeof(DiscretionaryRequest).GetProperties().Where(p => p.PropertyType == typeof(string) && p.GetValue(request) == null)) property.SetValue(request, "");
            c.DiscretionaryRequests.Add(request);
            c.SaveChanges();
            return request.Id;
        });
        var client = _factory.ClientFor(token);

        var builder = new PdfDocumentBuilder();
        // A one-page letter-size PDF is built in memory with the standard Helvetica font, so its
        // sentence can be found again after it has been appended to the report.
        builder.AddPage(PageSize.Letter).AddText("Quote for the refrigerated van", 12, new UglyToad.PdfPig.Core.PdfPoint(50, 700), builder.AddStandard14Font(Standard14Font.Helvetica));
        // The quote is uploaded against the request with standardId 0.
        // attachDiscretionaryDocuments=true on the print address is what should pull it into the
        // mailed PDF.
        var form = new MultipartFormDataContent { { new ByteArrayContent(builder.Build()), "file", "Van Quote.pdf" }, { new StringContent(requestId.ToString()), "discretionaryRequestId" }, { new StringContent("0"), "standardId" } };
        Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("/api/OsDocument/UploadOsDocument", form)).StatusCode);

        string filename = await _PrintAndGenerate(client, $"/Auth/PrintReport?discretionaryRequestId={requestId}&attachDiscretionaryDocuments=true&email=true");

        // All mails in the shared mail path are read, and exactly one of them must go to this
        // user; mails sent to other tests' users are ignored.
        var mail = Assert.Single(Directory.GetFiles(_factory.MailPath, "*.eml").Select(f => MimeAttachment(File.ReadAllText(f))), m => m.To == user.Email);
        Assert.Equal(filename, mail.Filename);
        // The mailed PDF must hold the request's own fields followed by the text of the appended
        // quote.
        string text = _Text(mail.Content);
        Assert.Contains("Mobile Food Pantry", text);
        Assert.Contains("A van for the rural routes.", text);
        Assert.Contains("Quote for the refrigerated van", text);
    }

    [Fact]
    public async Task APrintedPageThatDoesNotAnswerOkIsNeitherDownloadedNorMailed()
    {
        var agency = _factory.AddAgency("Print Agency");
        var (user, token) = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.ExecutiveDirector, "printer" + Guid.NewGuid().ToString("N")[..6]);
        var client = _factory.ClientFor(token);
        // A work plan with no report chosen answers 404 Not Found.
        var fields = new Dictionary<string, string> { ["url"] = new Uri(client.BaseAddress!, "/Auth/PrintReport?fullWorkPlan=true").ToString(), ["filename"] = "Missing Work Plan" };

        // The same url and filename go in the query string for the download and in a form body for
        // the mail. Both calls must answer with a failure status.
        var download = await client.GetAsync("/api/ReportGeneration/DownloadReportFromUrl?" + await new FormUrlEncodedContent(fields).ReadAsStringAsync());
        Assert.False(download.IsSuccessStatusCode);
        var email = await client.PostAsync("/api/ReportGeneration/EmailReportFromUrl", new FormUrlEncodedContent(fields));
        Assert.False(email.IsSuccessStatusCode);

        // Generated files would sit under reports/<user id> in DirectoryRoot. The folder may not
        // exist at all, and that also counts as empty.
        string userDirectory = Path.Combine(_factory.DirectoryRoot, "reports", user.UserId.ToString());
        Assert.Empty(Directory.Exists(userDirectory) ? Directory.GetFiles(userDirectory) : []);
        Assert.DoesNotContain(Directory.GetFiles(_factory.MailPath, "*.eml"), f => MimeAttachment(File.ReadAllText(f)).To == user.Email);
    }

    /// <summary>
    /// The recipient and the one base64 attachment of a .eml file.
    /// </summary>
    private static (string To, string Filename, byte[] Content) MimeAttachment(string eml)
    {
        // Multiline lets ^ and $ match at each line, so the first To: header is taken.
        string to = Regex.Match(eml, @"^To: (.*)$", RegexOptions.Multiline).Groups[1].Value.Trim();
        // Takes the name given before a base64 transfer-encoding line. It skips any further header
        // lines lazily up to the blank line, then captures the base64 block that follows. Only the
        // first such attachment is read.
        var attachment = Regex.Match(eml, @"name=""?([^""\r\n]+)""?\r?\nContent-Transfer-Encoding: base64\r?\n(?:[^\r\n]+\r?\n)*?\r?\n([A-Za-z0-9+/=\r\n]+)");
        // Line breaks are stripped before decoding. When there is no match, the file name is empty
        // and the content is an empty byte array.
        return (to, attachment.Groups[1].Value, attachment.Success ? Convert.FromBase64String(attachment.Groups[2].Value.Replace("\r", "").Replace("\n", "")) : Array.Empty<byte>());
    }
}

/*
 * Drives the administrator's tools over HTTP against the host built by MailFactory: banner
 * messages and their acknowledgement, e-mail to chosen groups of users with attachments, the list
 * of administrators who get admin mail, CFDA number upkeep, copying questionnaire questions from a
 * previous report, and the daily scripts. Each test instance seeds its own agency and a system
 * administrator client in the constructor. Seeding goes straight to the database through
 * WithContext. Requests go out as form posts through _Post, and sent mail is read back with
 * MailsTo. Names and message texts end in _suffix, so a test can pick out its own rows among those
 * left by other tests.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace COPOSWeb.Tests;

/// <summary>
/// The administrator's tools (J13, J14, J15, J53, J54): banner messages, e-mail to all users, the
/// administrator e-mail listing, CFDA numbers, the one-off questionnaire script and the daily scripts.
/// </summary>
public class AdminToolsTests : IClassFixture<MailFactory>
{
    private readonly MailFactory _factory;
    private readonly int _agencyId;
    private readonly HttpClient _admin;
    /// <summary>
    /// Six hex characters of a fresh GUID. The MailFactory instance is shared by every test in the
    /// class, so rows added by one test are still there in the next; this suffix tells them apart.
    /// </summary>
    private readonly string _suffix = Guid.NewGuid().ToString("N")[..6];

    public AdminToolsTests(MailFactory factory)
    {
        _factory = factory;
        // Called only for its effect, with the client thrown away, so the host is up before the
        // seeding helpers below use the factory.
        _factory.CreateClient();
        _agencyId = factory.AddAgency("Tools Agency " + _suffix).AgencyId;
        // The administrator sits in a separate agency, so the tools agency holds only the users a
        // test adds through _AddUser.
        _admin = factory.ClientFor(factory.AddUserWithLogin(factory.AddAgency("State " + _suffix).AgencyId, UserTypeEnum.SystemAdministrator, "tooladmin" + _suffix).Token);
    }

    /// <summary>
    /// Creates a user with a login in the tools agency, its name suffixed, and then one
    /// UserWorkType row per given work type. With no work types, no rows are added. Returns the
    /// user and its login token.
    /// </summary>
    private (User User, Guid Token) _AddUser(UserTypeEnum type, string name, params WorkTypeEnum[] workTypes)
    {
        var user = _factory.AddUserWithLogin(_agencyId, type, name + _suffix);
        _factory.WithContext(c =>
        {
            c.UserWorkTypes.AddRange(workTypes.Select(w => new UserWorkType { UserId = user.User.UserId, WorkTypeId = (int)w }));
            return c.SaveChanges();
        });
        return user;
    }

    /// <summary>
    /// Sends the fields as a URL-encoded form body to /api/ plus the given path. It checks nothing,
    /// so callers assert on the returned status or content.
    /// </summary>
    private static Task<HttpResponseMessage> _Post(HttpClient client, string url, params (string Key, string Value)[] fields) =>
        client.PostAsync("/api/" + url, new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.Key, f.Value))));

    [Fact]
    public async Task BannerShowsToItsWorkTypeUntilAcknowledged()
    {
        // A Warning banner, type 2, shown as "Warning" below, for work type 1, whose start and end
        // are both today, so it is active when the user asks.
        Assert.Equal(HttpStatusCode.OK, (await _Post(_admin, "BannerMessage/SaveBannerMessage", ("MessageType", "2"), ("MessageContent", "Outage " + _suffix), ("Enabled", "true"),
            ("WorkTypeId", "1"), ("StartDate", DateTime.Today.ToString("yyyy-MM-dd")), ("EndDate", DateTime.Today.ToString("yyyy-MM-dd")))).StatusCode);
        // Meant for work type 2, which the CSBG-only user below lacks, so it must not reach them.
        await _Post(_admin, "BannerMessage/SaveBannerMessage", ("MessageType", "1"), ("MessageContent", "Wap only " + _suffix), ("Enabled", "true"), ("WorkTypeId", "2"));
        // Disabled, so it must not show to anyone.
        await _Post(_admin, "BannerMessage/SaveBannerMessage", ("MessageType", "1"), ("MessageContent", "Off " + _suffix), ("Enabled", "false"));
        // The refused entry: no content, or an end before the start.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(_admin, "BannerMessage/SaveBannerMessage", ("MessageType", "1"), ("MessageContent", " "))).StatusCode);
        // An end date one day before the start date is refused with a server error.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(_admin, "BannerMessage/SaveBannerMessage", ("MessageType", "1"), ("MessageContent", "x"),
            ("StartDate", "2026-02-02"), ("EndDate", "2026-02-01"))).StatusCode);

        // This user has only the CSBG work type, so of the three banners saved above only the work
        // type 1 warning applies.
        var user = _factory.ClientFor(_AddUser(UserTypeEnum.User, "banner", WorkTypeEnum.CSBG).Token);
        // Fetches the active banners and keeps only those whose text ends in this test's suffix,
        // leaving out banners saved by other tests. The optional query string is added for the
        // preview call.
        async Task<List<JsonNode>> Active(string query = "") => JsonNode.Parse(await user.GetStringAsync("/api/BannerMessage/GetActiveBannerMessages" + query))!.AsArray()
            .Where(m => ((string)m!["messageContent"]!).EndsWith(_suffix)).Select(m => m!).ToList();
        // Exactly one: the WAP-only banner and the disabled one are both filtered out by the
        // server.
        var banner = Assert.Single(await Active());
        Assert.Equal("Outage " + _suffix, (string)banner["messageContent"]!);
        Assert.Equal("Warning", (string)banner["messageTypeDisplayString"]!);

        // The acknowledgement is stored for this user, so the next fetch returns no banner for
        // them.
        Assert.Equal(HttpStatusCode.OK, (await _Post(user, "BannerMessage/SaveBannerMessageAcknowledgement", ("bannerMessageId", banner["id"]!.ToString()))).StatusCode);
        Assert.Empty(await Active());
        // A preview shows the banner whatever its state.
        Assert.Single(await Active("?previewBannerMessageId=" + banner["id"]));
        // An ordinary user may not open the banner management view and gets 401.
        Assert.Equal(HttpStatusCode.Unauthorized, (await user.GetAsync("/api/BannerMessage/GetBannerMessageManagementViewModel?disposed=false")).StatusCode);
    }

    [Fact]
    public async Task BlastEmailReachesEachChosenUserWithItsAttachment()
    {
        // Four users in the tools agency. Only the CSBG director matches both the work type 1 and
        // the Director recipient filter. The WAP director fails the work type, and the plain user
        // fails the recipient type.
        var director = _AddUser(UserTypeEnum.ExecutiveDirector, "blastdir", WorkTypeEnum.CSBG).User;
        var localAdmin = _AddUser(UserTypeEnum.LocalAdministrator, "blastla", WorkTypeEnum.CSBG).User;
        var wapDirector = _AddUser(UserTypeEnum.ExecutiveDirector, "blastwap", WorkTypeEnum.WAP).User;
        var plain = _AddUser(UserTypeEnum.User, "blastuser", WorkTypeEnum.CSBG).User;

        // Uploads the attachment under the "files" field. The stored names the server returns are
        // passed back in attachmentNames, tying the upload to the mail.
        var upload = new MultipartFormDataContent { { new ByteArrayContent("plan"u8.ToArray()), "files", "plan.txt" } };
        var names = await (await _admin.PostAsync("/api/BlastEmail/UploadAttachments", upload)).Content.ReadFromJsonAsync<List<string>>();
        // To directors of work type 1, copied to local administrators of the same work type.
        var email = new { subject = "Blast " + _suffix, body = "Hello all", workTypes = new[] { 1 }, toRecipientTypes = new[] { (int)BlastEmailRecipientTypeEnum.Director },
            ccRecipientTypes = new[] { (int)BlastEmailRecipientTypeEnum.LocalAdmin }, attachmentNames = names };
        Assert.Equal(HttpStatusCode.OK, (await _admin.PostAsJsonAsync("/api/BlastEmail/SendBlastEmail", email)).StatusCode);

        // Exactly one mail with this subject reaches the director. It carries the local
        // administrator in its Cc header and names the attached file.
        var mail = Assert.Single(_factory.MailsTo(director.Email!), m => m.Contains("Blast " + _suffix));
        Assert.Contains("Cc: " + localAdmin.Email, mail);
        Assert.Contains("plan.txt", mail);
        // Neither the WAP director nor the plain CSBG user receives the mail.
        Assert.DoesNotContain(_factory.MailsTo(wapDirector.Email!), m => m.Contains("Blast " + _suffix));
        Assert.DoesNotContain(_factory.MailsTo(plain.Email!), m => m.Contains("Blast " + _suffix));
        // Without recipients nothing is sent.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _admin.PostAsJsonAsync("/api/BlastEmail/SendBlastEmail", new { subject = "None", body = "x" })).StatusCode);
    }

    [Fact]
    public async Task AdminEmailListingNamesTheAdministratorsWhoGetTheMail()
    {
        // A second system administrator, made an admin-mail recipient by setting AdminEmail
        // directly in the database.
        var listed = _factory.AddUserWithLogin(_agencyId, UserTypeEnum.SystemAdministrator, "listed" + _suffix).User;
        _factory.WithContext(c => { c.Users.Single(u => u.UserId == listed.UserId).AdminEmail = true; return c.SaveChanges(); });
        var users = JsonNode.Parse(await _admin.GetStringAsync("/api/UserManagement/GetAdminEmailUsers"))!.AsArray();
        Assert.Contains(users, u => (string)u!["email"]! == listed.Email);
        // The tooladmin users made by each test's constructor never have AdminEmail set, so none
        // of them may be listed.
        Assert.DoesNotContain(users, u => ((string)u!["userName"]!).StartsWith("tooladmin"));
    }

    [Fact]
    public async Task CfdaNumbersAreAddedUpdatedAndRefusedTwice()
    {
        // A number from 93.100 to 93.998, as Next excludes its upper bound, chosen at random to
        // lower the chance of a clash with a number already stored.
        string number = "93." + Random.Shared.Next(100, 999);
        Assert.EndsWith("added.", await (await _Post(_admin, "CfdaManagement/InsertCfdaNumber", ("CfdaNumber", number), ("CfdaName", "Energy Assistance"))).Content.ReadAsStringAsync());
        Assert.EndsWith("added.", await (await _Post(_admin, "CfdaManagement/InsertCfdaNumber", ("CfdaNumber", "81.042"), ("CfdaName", "Weatherization"))).Content.ReadAsStringAsync());
        // Adding the same number again is refused, and the message names the number.
        Assert.Equal("CFDA number " + number + " already exists.", await (await _Post(_admin, "CfdaManagement/InsertCfdaNumber", ("CfdaNumber", number), ("CfdaName", "Again"))).Content.ReadAsStringAsync());
        // A number that does not match the expected pattern is refused with a message explaining
        // the format.
        Assert.StartsWith("The CFDA number must be", await (await _Post(_admin, "CfdaManagement/InsertCfdaNumber", ("CfdaNumber", "abc"), ("CfdaName", "Bad"))).Content.ReadAsStringAsync());

        var cfdas = JsonNode.Parse(await _admin.GetStringAsync("/api/CfdaManagement/GetCfdaManagementViewModel"))!["cfdas"]!.AsArray();
        var weatherization = cfdas.Single(c => (string)c!["cfdaNumber"]! == "81.042")!;
        string id = weatherization["id"]!.ToString();
        // Renaming the 81.042 row to the random number is refused as a duplicate, just as an
        // insert is.
        Assert.Equal("CFDA number " + number + " already exists.", await (await _Post(_admin, "CfdaManagement/UpdateCfdaNumber", ("CfdaId", id), ("CfdaNumber", number), ("CfdaName", "Weatherization"))).Content.ReadAsStringAsync());
        // Keeping the row's own number while changing its name is allowed, so the duplicate check
        // leaves out the row being updated.
        Assert.EndsWith("updated.", await (await _Post(_admin, "CfdaManagement/UpdateCfdaNumber", ("CfdaId", id), ("CfdaNumber", "81.042"), ("CfdaName", "Weatherization Assistance"))).Content.ReadAsStringAsync());
        Assert.EndsWith("set inactive.", await (await _Post(_admin, "CfdaManagement/SetCfdaInactiveStatus", ("cfdaId", id), ("inactive", "true"))).Content.ReadAsStringAsync());
        cfdas = JsonNode.Parse(await _admin.GetStringAsync("/api/CfdaManagement/GetCfdaManagementViewModel"))!["cfdas"]!.AsArray();
        Assert.Contains(cfdas, c => (string)c!["cfdaName"]! == "Weatherization Assistance" && (bool)c["inactive"]!);

        // A local administrator with no work types, used only to show that CFDA upkeep is kept for
        // system administrators.
        var local = _factory.ClientFor(_AddUser(UserTypeEnum.LocalAdministrator, "cfdalocal").Token);
        Assert.StartsWith("Only a system administrator", await (await _Post(local, "CfdaManagement/InsertCfdaNumber", ("CfdaNumber", "10.001"), ("CfdaName", "X"))).Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task QuestionnaireScriptCopiesThePreviousReportsQuestionsOnce()
    {
        // Seeds a previous WAP report holding one section, one checkbox question marked
        // UsePreviousYearValue and one item, plus a next report linked to it through
        // PreviousReportId. Each SaveChanges comes before the next entity so the generated id is
        // ready for the foreign key that follows.
        var (reportId, questionId, itemId) = _factory.WithContext(c =>
        {
            var previous = new Report { Name = "WAP previous " + _suffix, WorkTypeId = (int)WorkTypeEnum.WAP, CurrentQuarter = 1 };
            c.Reports.Add(previous);
            c.SaveChanges();
            var report = new Report { Name = "WAP next " + _suffix, WorkTypeId = (int)WorkTypeEnum.WAP, CurrentQuarter = 1, PreviousReportId = previous.ReportId };
            var section = new AgencyQuestionnaireSection { ReportId = previous.ReportId, Name = "General", Order = 1 };
            c.AddRange(report, section);
            c.SaveChanges();
            var question = new AgencyQuestionnaireQuestion { AgencyQuestionnaireSectionId = section.Id, QuestionText = "Which fuels?", AgencyQuestionnaireQuestionType = (int)AgencyQuestionnaireQuestionType.CheckboxList, Order = 1, UsePreviousYearValue = true };
            c.Add(question);
            c.SaveChanges();
            var item = new AgencyQuestionnaireItem { AgencyQuestionnaireQuestionId = question.Id, ItemText = "Propane", Order = 1 };
            c.Add(item);
            c.SaveChanges();
            return (report.ReportId, question.Id, item.Id);
        });

        // Posts the next report's id to the copy script and returns the raw response text.
        var run = async () => await (await _Post(_admin, "AgencyQuestionnaire/InsertAgencyQuestionnaireQuestions", ("reportId", reportId.ToString()))).Content.ReadAsStringAsync();
        // The first run copies and answers "true". The second answers "false", and the checks
        // below show nothing was copied twice.
        Assert.Equal("true", await run());
        Assert.Equal("false", await run());
        _factory.WithContext(c =>
        {
            // The next report now has exactly one section, one question and one item. The copied
            // question and item point back to their originals through their Previous*Id columns.
            var section = Assert.Single(c.AgencyQuestionnaireSections.Where(s => s.ReportId == reportId));
            var question = Assert.Single(c.AgencyQuestionnaireQuestions.Where(q => q.AgencyQuestionnaireSectionId == section.Id));
            Assert.Equal(questionId, question.PreviousAgencyQuestionnaireQuestionId);
            Assert.Equal(itemId, Assert.Single(c.AgencyQuestionnaireItems.Where(i => i.AgencyQuestionnaireQuestionId == question.Id)).PreviousAgencyQuestionnaireItemId);
            return 0;
        });
    }

    [Fact]
    public async Task DailyScriptsNeedTheAccessStringAndMailTheInspectorNotice()
    {
        // A WAP director of the tools agency, the one user in this test expected to get the
        // inspector notice.
        var director = _AddUser(UserTypeEnum.ExecutiveDirector, "qcidir", WorkTypeEnum.WAP).User;
        _factory.WithContext(c =>
        {
            // Three inspectors: one whose certification ends in 10 days, one whose certification
            // ended 3 days ago, and one whose certification ends a year from now.
            c.QualityControlInspectors.AddRange(
                new QualityControlInspector { AgencyId = _agencyId, FirstName = "Pat", LastName = "Near" + _suffix, QciNo = "Q1", Email = "", Notes = "", EndDate = DateTime.Today.AddDays(10) },
                new QualityControlInspector { AgencyId = _agencyId, FirstName = "Lee", LastName = "Past" + _suffix, QciNo = "Q2", Email = "", Notes = "", EndDate = DateTime.Today.AddDays(-3) },
                new QualityControlInspector { AgencyId = _agencyId, FirstName = "Kim", LastName = "Far" + _suffix, QciNo = "Q3", Email = "", Notes = "", EndDate = DateTime.Today.AddYears(1) });
            return c.SaveChanges();
        });
        // A client with no login, calling the script the way an outside scheduler would.
        var scheduler = _factory.CreateClient();
        // A wrong access string gets 401, and no mail goes out.
        Assert.Equal(HttpStatusCode.Unauthorized, (await _Post(scheduler, "DailyScripts/RunDailyScripts", ("accessString", "wrong"))).StatusCode);
        Assert.Empty(_factory.MailsTo(director.Email!));

        // The real access string is read from the host's own configuration.
        string accessString = _factory.Services.GetRequiredService<IConfiguration>()["DailyScripts:AccessString"]!;
        Assert.Equal(HttpStatusCode.OK, (await _Post(scheduler, "DailyScripts/RunDailyScripts", ("accessString", accessString))).StatusCode);
        // Exactly one mail reaches the director. It names the inspector ending soon and marks the
        // one already past with its number and "certification ended". The one a year out is left
        // off.
        var mail = Assert.Single(_factory.MailsTo(director.Email!));
        Assert.Contains("Near" + _suffix, mail);
        Assert.Contains("Past" + _suffix + " (Q2): certification ended", mail);
        Assert.DoesNotContain("Far" + _suffix, mail);
    }
}

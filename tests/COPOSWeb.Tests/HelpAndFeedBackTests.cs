/*
 * Tests the help-link pages and the question and comment form by calling the running web host over
 * HTTP and reading the JSON back with JsonNode. PickupMailFactory gives each factory its own
 * temporary folder of .eml files, so a test can read the mail a request produced. All tests in the
 * class share one factory and its database through IClassFixture. xUnit builds a new class
 * instance for each test, and the constructor seeds a fresh agency and system administrator with a
 * random suffix so their rows don't collide with those of other tests.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using Microsoft.AspNetCore.Hosting;

namespace COPOSWeb.Tests;

/// <summary>
/// The program with its mail written as .eml files to a folder of its own.
/// </summary>
public class PickupMailFactory : CoposFactory
{
    /// <summary>
    /// The path is computed once, when the factory is built, because it is a get-only auto-property
    /// initializer. ConfigureWebHost, the tests and Dispose all use that same value. The GUID in
    /// "N" form is 32 hex digits with no hyphens, which keeps each factory's folder distinct.
    /// </summary>
    public string MailPath { get; } = Path.Combine(Path.GetTempPath(), "copos-qc-mail-" + Guid.NewGuid().ToString("N"));

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        base.ConfigureWebHost(builder);
        // This runs after the base configuration, so this pickup folder wins over any value the
        // base set.
        builder.UseSetting("Email:PickupDirectory", MailPath);
    }

    protected override void Dispose(bool disposing)
    {
        // The folder is deleted only after the host is gone. The Exists check covers a run in
        // which no mail was ever written, so the folder was never created.
        base.Dispose(disposing);
        if (Directory.Exists(MailPath)) Directory.Delete(MailPath, true);
    }
}

/// <summary>
/// Help links (J9, J10) and questions and comments (J11) as the pages call them.
/// </summary>
public class HelpAndFeedBackTests : IClassFixture<PickupMailFactory>
{
    private readonly PickupMailFactory _factory;
    private readonly int _agencyId;
    private readonly (User User, Guid Token) _admin;

    public HelpAndFeedBackTests(PickupMailFactory factory)
    {
        _factory = factory;
        // This builds and starts the test server before the seeding helpers run. The returned
        // client is thrown away.
        _factory.CreateClient();
        // Six hex characters of a new GUID keep the agency and user names apart across test
        // instances that share one database.
        string suffix = Guid.NewGuid().ToString("N")[..6];
        _agencyId = factory.AddAgency("Help Agency " + suffix).AgencyId;
        _admin = factory.AddUserWithLogin(_agencyId, UserTypeEnum.SystemAdministrator, "helpadmin" + suffix);
    }

    /// <summary>
    /// Awaits the request and asserts a 200 response. The response itself is dropped.
    /// </summary>
    private static async Task _Ok(Task<HttpResponseMessage> request) => Assert.Equal(HttpStatusCode.OK, (await request).StatusCode);

    /// <summary>
    /// SaveHelpLink takes a multipart form whose "helpLink" part holds the link as JSON. The tests
    /// always send upload = false with a destination URL, so no file part is needed.
    /// </summary>
    private static Task<HttpResponseMessage> _SaveLink(HttpClient client, object link) =>
        client.PostAsync("/api/Help/SaveHelpLink", new MultipartFormDataContent { { JsonContent.Create(link), "helpLink" } });

    [Fact]
    public async Task AdministratorManagesHelpLinksAndAUserReadsThem()
    {
        var admin = _factory.ClientFor(_admin.Token, (int)WorkTypeEnum.WAP);
        await _Ok(admin.PostAsJsonAsync("/api/Help/SaveHelpLinkType", new { helpLinkType = "Manuals" }));
        await _Ok(admin.PostAsJsonAsync("/api/Help/SaveHelpLinkType", new { helpLinkType = "Forms" }));
        // This is a local function, not a cached value, so each call fetches the management model
        // again and sees the latest order and contents.
        async Task<JsonArray> Types() => JsonNode.Parse(await admin.GetStringAsync("/api/Help/GetHelpManagementViewModel"))!["helpLinkTypes"]!.AsArray();
        // The type id is looked up by its text because SaveHelpLinkType returns nothing the test
        // reads.
        int manualsId = (int)(await Types()).Single(t => (string)t!["helpLinkType"]! == "Manuals")!["helpLinkTypeId"]!;

        await _Ok(_SaveLink(admin, new { helpLinkType = manualsId, helpLinkText = "Guide", destination = "https://example.org/guide", upload = false }));
        await _Ok(_SaveLink(admin, new { helpLinkType = manualsId, helpLinkText = "Video", destination = "https://example.org/video", upload = false }));
        var links = (await Types()).Single(t => (int)t!["helpLinkTypeId"]! == manualsId)!["coposHelpLinkDTOs"]!.AsArray();
        // Index 0 is taken as Guide and index 1 as Video, the order in which they were saved.
        int guideId = (int)links[0]!["helpLinkId"]!, videoId = (int)links[1]!["helpLinkId"]!;
        // Moving Video up turns Guide, Video into Video, Guide, which is the order checked under
        // the user's view.
        await _Ok(admin.PostAsJsonAsync("/api/Help/MoveHelpLink", new { id = videoId, up = true }));
        // Sending an existing helpLinkId updates that link rather than adding one, so Guide is
        // renamed in place to User Guide.
        await _Ok(_SaveLink(admin, new { helpLinkId = guideId, helpLinkType = manualsId, helpLinkText = "User Guide", destination = "https://example.org/guide", upload = false }));
        // Moving Manuals down puts it after Forms, giving the Forms, Manuals order asserted below.
        await _Ok(admin.PostAsJsonAsync("/api/Help/MoveHelpLinkType", new { id = manualsId, up = false }));

        var user = _factory.ClientFor(_factory.AddUserWithLogin(_agencyId, UserTypeEnum.User, "helpuser" + Guid.NewGuid().ToString("N")[..6]).Token, (int)WorkTypeEnum.WAP);
        async Task<JsonArray> Help() => JsonNode.Parse(await user.GetStringAsync("/api/Help/GetHelpLinks"))!.AsArray();
        var help = await Help();
        // This is checked through a plain user's GetHelpLinks, so the admin's moves must show up
        // in the read-only view too.
        Assert.Equal(new[] { "Forms", "Manuals" }, help.Select(t => (string)t!["helpLinkType"]!));
        Assert.Equal(new[] { "Video", "User Guide" }, help[1]!["coposHelpLinkDTOs"]!.AsArray().Select(l => (string)l!["helpLinkText"]!));
        // The delete endpoints take the bare id as a JSON number in the body. This call removes
        // Forms, the first type after the reorder.
        await _Ok(admin.PostAsJsonAsync("/api/Help/DeleteHelpLinkType", (int)help[0]!["helpLinkTypeId"]!));
        await _Ok(admin.PostAsJsonAsync("/api/Help/DeleteHelpLink", videoId));
        // After Forms and Video are deleted, Manuals must be the only type left and User Guide its
        // only link.
        var manuals = Assert.Single(await Help())!;
        Assert.Equal(new[] { "User Guide" }, manuals["coposHelpLinkDTOs"]!.AsArray().Select(l => (string)l!["helpLinkText"]!));
        // A plain user is refused with 401 on an admin-only action.
        Assert.Equal(HttpStatusCode.Unauthorized, (await user.PostAsJsonAsync("/api/Help/SaveHelpLinkType", new { helpLinkType = "Mine" })).StatusCode);
    }

    [Fact]
    public async Task AQuestionIsMailedAndLogged()
    {
        string suffix = Guid.NewGuid().ToString("N")[..6];
        // Seeds directly through the context: the administrator gets AdminEmail and the CSBG work
        // type, and an active CSBG subject is added. The test then expects the question to be
        // mailed to this administrator.
        int subjectId = _factory.WithContext(c =>
        {
            var admin = c.Users.Single(u => u.UserId == _admin.User.UserId);
            admin.AdminEmail = true;
            c.UserWorkTypes.Add(new UserWorkType { UserId = admin.UserId, WorkTypeId = (int)WorkTypeEnum.CSBG });
            var subject = new QC_SUBJECT { Text = "Reports " + suffix, Guidance = "", Active = true, MelbenexAdmins = true, WorkTypeId = (int)WorkTypeEnum.CSBG };
            c.QcSubjects.Add(subject);
            c.SaveChanges();
            return subject.Id;
        });
        var user = _factory.ClientFor(_factory.AddUserWithLogin(_agencyId, UserTypeEnum.User, "asker" + suffix).Token);
        var form = JsonNode.Parse(await user.GetStringAsync("/api/FeedBack/GetQuestionsCommentsViewModel"))!;
        Assert.Contains(form["subjects"]!.AsArray(), s => (int)s!["id"]! == subjectId);

        // The suffix in the explanation lets the log check below find this question among rows
        // written by other tests.
        var sent = await user.PostAsJsonAsync("/api/FeedBack/SendQuestionsComments", new { subjectId, fName = "Test", LName = "User", email = "asker@example.org", explanation = "Where is the form " + suffix + "?" });
        // The endpoint answers with a bare JSON boolean, true when the question was handled.
        Assert.True(await sent.Content.ReadFromJsonAsync<bool>());
        // Every .eml in the pickup folder is read. Any one of them is enough if it is addressed to
        // the seeded administrator and carries the questions/comments subject.
        Assert.Contains(Directory.GetFiles(_factory.MailPath, "*.eml").Select(File.ReadAllText), m => m.Contains("To: " + _admin.User.Email) && m.Contains("COPOS Questions/Comments"));

        // The log is filtered to work type 1, the same id that LoginTests shows being written for
        // a CSBG report. That is the work type the subject was created under.
        var log = JsonNode.Parse(await (await _factory.ClientFor(_admin.Token).PostAsJsonAsync("/api/FeedBack/GetQuestionsCommentsLogViewModel", new { workTypes = new[] { 1 } })).Content.ReadAsStringAsync())!;
        Assert.Contains(log["questionsCommentsLogs"]!.AsArray(), q => (string)q!["explanation"]! == "Where is the form " + suffix + "?");
        // The same log request from a plain user must get a 401.
        Assert.Equal(HttpStatusCode.Unauthorized, (await user.PostAsJsonAsync("/api/FeedBack/GetQuestionsCommentsLogViewModel", new { workTypes = new[] { 1 } })).StatusCode);
    }
}

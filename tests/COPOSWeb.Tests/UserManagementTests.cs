/*
 * MailFactory runs the program with its email pickup directory set to a fresh temporary folder.
 * MailsTo reads back the messages written there, and Dispose removes the folder.
 * UserManagementTests uses that factory to exercise the user management API as administrators and
 * plain users. The tests cover listing, saving, disposing and restoring users; approving and
 * denying access requests, including the mail each sends; the rules on which agency and user types
 * an administrator may touch; and questions-and-comments mail to opted-in promoted administrators.
 * Access requests are written straight to the database by AddAccessRequest, and the resulting
 * users, links and transaction logs are read back through the context.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Tests;

/// <summary>
/// The program with its mail going as .eml files to a pickup folder of its own.
/// </summary>
public class MailFactory : CoposFactory
{
    /// <summary>
    /// A new GUID in the folder name keeps each factory's mail apart from any other factory's.
    /// </summary>
    public string MailPath { get; } = Path.Combine(Path.GetTempPath(), "copos-mail-" + Guid.NewGuid().ToString("N"));

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        base.ConfigureWebHost(builder);
        // The setting is added after the base configuration and points Email:PickupDirectory at
        // this factory's folder.
        builder.UseSetting("Email:PickupDirectory", MailPath);
    }

    /// <summary>
    /// The mails sent to the address, as text with quoted-printable soft line breaks joined.
    /// </summary>
    public List<string> MailsTo(string address) => !Directory.Exists(MailPath) ? new List<string>() : Directory.GetFiles(MailPath, "*.eml")
        .Select(f => File.ReadAllText(f).Replace("=\r\n", "")).Where(m => m.Contains("To: " + address)).ToList();

    /// <summary>
    /// The host is shut down first, then the whole mail folder is deleted, including any files
    /// inside it.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (Directory.Exists(MailPath)) Directory.Delete(MailPath, true);
    }
}

public class UserManagementTests : IClassFixture<MailFactory>
{
    private readonly MailFactory _factory;

    public UserManagementTests(MailFactory factory)
    {
        _factory = factory;
    }

    /// <summary>
    /// Builds a form-encoded body from key and value pairs, for endpoints that bind simple form
    /// fields.
    /// </summary>
    private static FormUrlEncodedContent Form(params (string Key, string Value)[] values) => new(values.Select(v => new KeyValuePair<string, string>(v.Key, v.Value)));

    /// <summary>
    /// Writes a pending access request with one WAP work type, keyed by a new GUID string. The test
    /// returns that string so it can approve or deny the request.
    /// </summary>
    private string AddAccessRequest(int agencyId, string username, string email, string firstName = "Request", string lastName = "Er") => _factory.WithContext(context =>
    {
        string guid = Guid.NewGuid().ToString();
        context.UserKeystoneLoginInformations.Add(new UserKeystoneLoginInformation { Username = username, FirstName = firstName, LastName = lastName, Email = email, AgencyId = agencyId, AccessRequested = true, KeystoneIduserGuid = guid, RequestDate = DateTime.Now });
        context.UserKeystoneLoginInformationWorkTypes.Add(new UserKeystoneLoginInformationWorkType { KeystoneIDUserGuid = guid, WorkTypeId = (int)WorkTypeEnum.WAP });
        context.SaveChanges();
        return guid;
    });

    [Fact]
    public async Task AdministratorListsSavesDisposesAndRestoresUsers()
    {
        var agency = _factory.AddAgency("Users Agency");
        var admin = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.LocalAdministrator, "localadmin");
        var client = _factory.ClientFor(admin.Token);

        // A new user is saved with id 0. The response carries the saved user's details, including
        // its new id.
        var response = await client.PostAsJsonAsync("/api/UserManagement/SaveUser", new { userId = 0, userName = "newuser", fname = "Nora", lname = "New", email = "nora@example.org", userTypeId = 1, workTypes = new[] { new { workTypeId = 1, userHasWorkType = true } }, osPermissions = Array.Empty<object>() });
        response.EnsureSuccessStatusCode();
        var details = JsonNode.Parse(await response.Content.ReadAsStringAsync())!;
        int userId = (int)details["user"]!["userId"]!;
        Assert.Equal("Nora New", (string?)details["user"]!["fullName"]);
        Assert.True((bool)details["userPermissionsApplicable"]!);
        Assert.Contains(details["user"]!["workTypes"]!.AsArray(), w => (int)w!["workTypeId"]! == 1 && (bool)w["userHasWorkType"]!);

        details = JsonNode.Parse(await client.GetStringAsync("/api/UserManagement/GetUserDetailsViewModel?userId=" + userId))!;
        Assert.Equal("nora@example.org", (string?)details["user"]!["email"]);

        // Sorting by last name in descending order puts "New" before "LocalAdministrator", the
        // administrator's own last name. These are the only two users in this agency.
        var list = JsonNode.Parse(await client.GetStringAsync("/api/UserManagement/GetUserManagementViewModel?usersSortField=Lname&usersSortDirection=desc"))!;
        Assert.Equal(new[] { "New", "LocalAdministrator" }, list["users"]!.AsArray().Select(u => (string)u!["lname"]!));

        (await client.PostAsync("/api/UserManagement/DisposeUser", Form(("userId", userId.ToString())))).EnsureSuccessStatusCode();
        list = JsonNode.Parse(await client.GetStringAsync("/api/UserManagement/GetUserManagementViewModel"))!;
        Assert.Equal(userId, (int)list["disposedUsers"]![0]!["userId"]!);
        Assert.DoesNotContain(list["users"]!.AsArray(), u => (int)u!["userId"]! == userId);

        (await client.PostAsync("/api/UserManagement/RestoreUser", Form(("userId", userId.ToString())))).EnsureSuccessStatusCode();
        list = JsonNode.Parse(await client.GetStringAsync("/api/UserManagement/GetUserManagementViewModel"))!;
        Assert.Empty(list["disposedUsers"]!.AsArray());
        // In id order, the user's log has exactly three entries: created, deleted, restored.
        Assert.Equal(new[] { (int)TransactionType.UserCreated, (int)TransactionType.Deleted, (int)TransactionType.Restored },
            _factory.WithContext(c => c.TransactionLogs.Where(t => t.UserId == userId).OrderBy(t => t.Id).Select(t => t.TransactionMsgId!.Value).ToList()));
    }

    [Fact]
    public async Task ApprovingAnAccessRequestMakesTheUserAndMailsTheRequester()
    {
        var agency = _factory.AddAgency("Approve Agency");
        var admin = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.LocalAdministrator, "approver");
        var client = _factory.ClientFor(admin.Token);
        string guid = AddAccessRequest(agency.AgencyId, "keystone.kim", "kim@example.org", "Kim", "Key");

        var list = JsonNode.Parse(await client.GetStringAsync("/api/UserManagement/GetUserManagementViewModel"))!;
        // The request is listed as pending and is not linked to an existing user.
        Assert.Equal(guid, (string?)list["pendingUsers"]![0]!["keystoneIduserGuid"]);
        Assert.False((bool)list["pendingUsers"]![0]!["hasMatchedUser"]!);

        var response = await client.PostAsync("/api/UserManagement/ApproveUser", Form(("keystoneIduserGuid", guid)));
        response.EnsureSuccessStatusCode();
        // Approval creates a plain user in the request's agency, with the request's WAP work type,
        // and links the request to that user's id.
        var user = _factory.WithContext(c => c.Users.Include(u => u.UserWorkTypes).Single(u => u.UserName == "keystone.kim"));
        Assert.Equal((agency.AgencyId, "Kim", (int?)UserTypeEnum.User), (user.AgencyId, user.Fname, user.UserTypeId));
        Assert.Equal(new[] { (int)WorkTypeEnum.WAP }, user.UserWorkTypes.Select(w => w.WorkTypeId));
        Assert.Equal(user.UserId, _factory.WithContext(c => c.UserKeystoneLoginInformations.Single(k => k.KeystoneIduserGuid == guid).UserId));

        // Exactly one mail goes to the requester. Its soft line breaks are joined, so the phrase
        // can be matched whole.
        var mail = Assert.Single(_factory.MailsTo("kim@example.org"));
        Assert.Contains("Subject: COPOS Access Request", mail);
        Assert.Contains("has been approved", mail);

        // Answered: no longer pending, and not approved twice.
        Assert.Equal(HttpStatusCode.NotFound, (await client.PostAsync("/api/UserManagement/ApproveUser", Form(("keystoneIduserGuid", guid)))).StatusCode);
    }

    [Fact]
    public async Task DeniedRequestIsListedAsDeniedAndARequestMatchingAUserLinksToIt()
    {
        var agency = _factory.AddAgency("Deny Agency");
        var admin = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.ExecutiveDirector, "director");
        var existing = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.User, "existing");
        var client = _factory.ClientFor(admin.Token);
        // The first request will be denied. The second request's email equals the one
        // AddUserWithLogin gave the user "existing", while its user name differs.
        string denied = AddAccessRequest(agency.AgencyId, "keystone.dan", "dan@example.org");
        string matching = AddAccessRequest(agency.AgencyId, "keystone.existing", "existing@example.org");

        (await client.PostAsync("/api/UserManagement/DenyUser", Form(("keystoneIduserGuid", denied)))).EnsureSuccessStatusCode();
        Assert.Contains("has been denied", Assert.Single(_factory.MailsTo("dan@example.org")));

        var list = JsonNode.Parse(await client.GetStringAsync("/api/UserManagement/GetUserManagementViewModel"))!;
        Assert.Equal(denied, (string?)Assert.Single(list["deniedUsers"]!.AsArray())!["keystoneIduserGuid"]);
        // After the denial, only the second request is still pending. It shows as matched to
        // "existing", and its tooltip names that user.
        var pending = Assert.Single(list["pendingUsers"]!.AsArray())!;
        Assert.True((bool)pending["hasMatchedUser"]!);
        Assert.Equal("existing", (string?)pending["matchedUserUserName"]);
        Assert.Contains("User name: existing", (string?)pending["nonMatchingDataTooltip"]);

        (await client.PostAsync("/api/UserManagement/ApproveUser", Form(("keystoneIduserGuid", matching)))).EnsureSuccessStatusCode();
        // Approving a matched request links it to the existing user instead of creating one, so
        // the agency still has only the director and "existing".
        Assert.Equal(existing.User.UserId, _factory.WithContext(c => c.UserKeystoneLoginInformations.Single(k => k.KeystoneIduserGuid == matching).UserId));
        Assert.Equal(2, _factory.WithContext(c => c.Users.Count(u => u.AgencyId == agency.AgencyId)));
    }

    [Fact]
    public async Task OnlyAdministratorsManageUsersOfTheirOwnAgencyBelowTheirOwnType()
    {
        var agency = _factory.AddAgency("Rules Agency");
        var other = _factory.AddAgency("Other Agency");
        var plain = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.User, "plain");
        var admin = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.LocalAdministrator, "rulesadmin");
        var otherUser = _factory.AddUserWithLogin(other.AgencyId, UserTypeEnum.User, "otheruser");
        var client = _factory.ClientFor(admin.Token);

        // A plain user is refused the list. The first four checks here are refusals of a valid
        // login, and all answer 401.
        Assert.Equal(HttpStatusCode.Unauthorized, (await _factory.ClientFor(plain.Token).GetAsync("/api/UserManagement/GetUserManagementViewModel")).StatusCode);
        // The administrator asks for the details of a user in another agency.
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync("/api/UserManagement/GetUserDetailsViewModel?userId=" + otherUser.User.UserId)).StatusCode);
        // The administrator tries to create a system administrator, a type above its own.
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.PostAsJsonAsync("/api/UserManagement/SaveUser", new { userId = 0, userName = "boss", userTypeId = (int)UserTypeEnum.SystemAdministrator })).StatusCode);
        // The administrator tries to change its own user type.
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.PostAsJsonAsync("/api/UserManagement/SaveUser", new { userId = admin.User.UserId, userName = "rulesadmin", userTypeId = (int)UserTypeEnum.User })).StatusCode);

        // A local administrator's agency list on the list page is its own, whatever agency is asked.
        var list = JsonNode.Parse(await client.GetStringAsync("/api/UserManagement/GetUserManagementViewModel?agencyId=" + other.AgencyId))!;
        // The other agency's user must not appear, even though that agency was asked for.
        Assert.DoesNotContain(list["users"]!.AsArray(), u => (int)u!["userId"]! == otherUser.User.UserId);
        (await client.PostAsync("/api/UserManagement/DisposeUser", Form(("userId", otherUser.User.UserId.ToString())))).EnsureSuccessStatusCode();
        Assert.NotEqual(true, _factory.WithContext(c => c.Users.Single(u => u.UserId == otherUser.User.UserId).Disposed));

        // For a new user, a local administrator is offered only the "User" type.
        var details = JsonNode.Parse(await client.GetStringAsync("/api/UserManagement/GetUserDetailsViewModel?userId=0"))!;
        Assert.Equal(new[] { "User" }, details["userTypes"]!.AsArray().Select(t => (string)t!["userTypeName"]!));
    }

    [Fact]
    public async Task PromotedAdminsWhoOptedInGetQuestionsAndComments()
    {
        var agency = _factory.AddAgency("Feedback Agency");
        var sender = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.User, "asker");
        var promoted = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.SystemAdministrator, "promoted");
        // The promoted flag, the opt-in to questions-and-comments mail and an active subject are
        // all written straight to the database.
        int subjectId = _factory.WithContext(c =>
        {
            var user = c.Users.Single(u => u.UserId == promoted.User.UserId);
            user.HasPromotedRoles = true;
            c.UserOptInEmails.Add(new UserOptInEmail { UserId = user.UserId, OptInEmailId = (int)OptInEmailEnum.QuestionsComments });
            var subject = new QC_SUBJECT { Text = "Login trouble", Guidance = "", Active = true };
            c.QcSubjects.Add(subject);
            c.SaveChanges();
            return subject.Id;
        });

        var response = await _factory.ClientFor(sender.Token).PostAsJsonAsync("/api/FeedBack/SendQuestionsComments", new { subjectId, fName = "Ann", LName = "Asker", email = "asker@example.org", phone = "", explanation = "I cannot log in." });
        // The endpoint answers with a JSON boolean. The mail goes to the promoted user's address,
        // which AddUserWithLogin built from the user name.
        Assert.True(await response.Content.ReadFromJsonAsync<bool>());
        var mail = Assert.Single(_factory.MailsTo("promoted@example.org"));
        Assert.Contains("I cannot log in.", mail);
    }
}

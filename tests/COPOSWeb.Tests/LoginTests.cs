/*
 * Tests login, logout, access requests, user agreements, reporting-period selection, masquerade,
 * the active-user list and report detail saving against the web host. LoginFactory starts a second
 * minimal web app on a loopback port that serves Keystone accounts read from accounts.json. Before
 * the COPOS host is built, it writes that app's address into the SERVICE_URL app setting, so the
 * host's Keystone calls reach it. Mail goes to a folder owned by the factory. Tests check typed
 * responses, Set-Cookie headers and the rows read back through WithContext.
 */
using System.Configuration;
using System.Net;
using System.Net.Http.Json;
using System.Reflection;
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using COPOSWeb.Repository.ApiResponseModels;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.AgencyMasquerade;
using COPOSWeb.Repository.ViewModel.Login;
using COPOSWeb.Repository.ViewModel.ReportSelection;
using COPOSWeb.Repository.ViewModel.RequestSystemAccess;
using KeystoneStandIn;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace COPOSWeb.Tests;

/// <summary>
/// The program with the Keystone stand-in hosted in-process on a free loopback port; the WelvoTroWebAPIClient
/// client finds it through the SERVICE_URL app setting, set here at run time because under the
/// test host ConfigurationManager reads the test host's config file. Mail lands in a folder of its
/// own.
/// </summary>
public class LoginFactory : CoposFactory
{
    /// <summary>
    /// Kept so Dispose can stop the Keystone host it started.
    /// </summary>
    private readonly WebApplication _keystone;
    public string MailDirectory { get; } = Path.Combine(Path.GetTempPath(), "copos_mail_" + Guid.NewGuid().ToString("N")[..8]);

    public LoginFactory()
    {
        var builder = WebApplication.CreateSlimBuilder();
        // Port 0 lets the operating system pick a free port. The address actually bound can be
        // read from Urls once the app has started.
        builder.WebHost.UseUrls("http://127.0.0.1:0");
        _keystone = builder.Build();
        _keystone.MapKeystoneStandIn(KeystoneDirectory.Load(Path.Combine(AppContext.BaseDirectory, "accounts.json")));
        // The constructor can't await, so it blocks until the Keystone app is listening. Reading
        // Urls before that would not give the bound port.
        _keystone.StartAsync().GetAwaiter().GetResult();
        ConfigurationManager.AppSettings["SERVICE_URL"] = _keystone.Urls.First() + "/";
    }

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        base.ConfigureWebHost(builder);
        builder.UseSetting("Email:PickupDirectory", MailDirectory);
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // The Keystone app is stopped only after the COPOS host has been disposed.
        _keystone.StopAsync().GetAwaiter().GetResult();
        if (Directory.Exists(MailDirectory)) Directory.Delete(MailDirectory, true);
    }
}

public class LoginTests : IClassFixture<LoginFactory>
{
    /// <summary>
    /// The password the tests expect the accounts in accounts.json to accept.
    /// </summary>
    private const string Password = "Passw0rd!";
    private readonly LoginFactory _factory;

    public LoginTests(LoginFactory factory)
    {
        _factory = factory;
        _factory.CreateClient();
    }

    /// <summary>
    /// For n = 6 this gives a1000000-0000-4000-8000-000000000006. Each n passed here is a single
    /// digit, which keeps the last group at 12 characters.
    /// </summary>
    private static string _KeystoneGuid(int n) => $"a1000000-0000-4000-8000-00000000000{n}";

    private static string _Unique(string name) => name + Guid.NewGuid().ToString("N")[..6];

    /// <summary>
    /// Every value goes through Convert.ToString, so a Guid is sent in its hyphenated form and an
    /// int as digits.
    /// </summary>
    private static FormUrlEncodedContent _Form(params (string Key, object Value)[] fields) =>
        new(fields.Select(f => new KeyValuePair<string, string>(f.Key, Convert.ToString(f.Value)!)));

    /// <summary>
    /// Asserts a 200 response, then deserializes the body as T.
    /// </summary>
    private static async Task<T> _Read<T>(HttpResponseMessage response)
    {
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return (await response.Content.ReadFromJsonAsync<T>())!;
    }

    /// <summary>
    /// Looks through the Set-Cookie headers for ones starting with "name=", keeps the text before
    /// the first ';', strips the prefix and URL-unescapes it. So "utoken=abc%2Dd; path=/" gives
    /// "abc-d". If the cookie is set twice, the last value wins. The result is null when there is
    /// no such header or cookie.
    /// </summary>
    private static string? _Cookie(HttpResponseMessage response, string name) =>
        response.Headers.TryGetValues("Set-Cookie", out var cookies)
            ? cookies.Where(c => c.StartsWith(name + "=")).Select(c => Uri.UnescapeDataString(c.Split(';')[0][(name.Length + 1)..])).LastOrDefault()
            : null;

    /// <summary>
    /// Each login uses a fresh client, so no cookie from an earlier call is sent with it.
    /// </summary>
    private Task<HttpResponseMessage> _Login(string username, string password) =>
        _factory.CreateClient().PostAsync("/api/Login/Login", _Form(("username", username), ("password", password), ("browser", "Test 1.0")));

    /// <summary>
    /// A COPOS user tied to a stand-in account by its Keystone GUID, with both work types.
    /// </summary>
    private User _AddKeystoneUser(int agencyId, UserTypeEnum userType, string username, int account, bool disposed = false) => _factory.WithContext(c =>
    {
        // Users made here can be created disposed, which the refused-login test uses.
        var user = new User { AgencyId = agencyId, UserName = username, Fname = "Keystone", Lname = userType.ToString(), Email = username + "@example.org", UserTypeId = (int)userType, Active = true, Disposed = disposed };
        c.Users.Add(user);
        // The user is saved first so its generated UserId exists before the work-type and Keystone
        // rows refer to it.
        c.SaveChanges();
        c.UserWorkTypes.AddRange(new UserWorkType { UserId = user.UserId, WorkTypeId = 1 }, new UserWorkType { UserId = user.UserId, WorkTypeId = 2 });
        c.UserKeystoneLoginInformations.Add(new UserKeystoneLoginInformation { Username = username, KeystoneIduserGuid = _KeystoneGuid(account), UserId = user.UserId, AgencyId = agencyId });
        c.SaveChanges();
        return user;
    });

    private void _UpdateAgency(int agencyId, Action<Agency> update) => _factory.WithContext(c =>
    {
        update(c.Agencies.Single(a => a.AgencyId == agencyId));
        return c.SaveChanges();
    });

    /// <summary>
    /// Adds the agreement only while the table is empty, so all tests share one agreement row.
    /// </summary>
    private void _AddAgreement() => _factory.WithContext(c =>
    {
        if (!c.UserAgreementInfos.Any()) c.UserAgreementInfos.Add(new UserAgreementInfo { FilePath = "/documents/UserAgreement.html", EffectiveDate = new DateTime(2020, 1, 1) });
        return c.SaveChanges();
    });

    private int _AddReport(string name, WorkTypeEnum workType) => _factory.WithContext(c =>
    {
        var report = new Report { Name = name, StartDate = new DateTime(2026, 1, 1), EndDate = new DateTime(2026, 12, 31), WorkTypeId = (int)workType, CurrentQuarter = 1 };
        c.Reports.Add(report);
        c.SaveChanges();
        return report.ReportId;
    });

    /// <summary>
    /// Each call adds one agency row per work type. A user row is added only when a userId is
    /// given, which lets an agency run a program its user can't pick.
    /// </summary>
    private void _GiveWorkTypes(int agencyId, int? userId, params WorkTypeEnum[] workTypes) => _factory.WithContext(c =>
    {
        foreach (var workType in workTypes)
        {
            c.AgencyWorkTypes.Add(new AgencyWorkType { AgencyId = agencyId, WorkTypeId = (int)workType });
            if (userId != null) c.UserWorkTypes.Add(new UserWorkType { UserId = userId.Value, WorkTypeId = (int)workType });
        }
        return c.SaveChanges();
    });

    [Fact]
    public async Task UserLogsInWithTheStandInPasswordAndOut()
    {
        var agency = _factory.AddAgency(_Unique("Login Agency "));
        var user = _AddKeystoneUser(agency.AgencyId, UserTypeEnum.User, "copos.user", 1);
        _AddAgreement();

        // The stored name is "copos.user", so this mixed-case login is expected to match
        // regardless of case.
        var response = await _Login("COPOS.user", Password);
        var login = await _Read<LoginViewModel>(response);
        Assert.True(login.LoginSuccess && login.CoposAccessApproved);
        // An agreement exists but this user never signed it, which is why the pendingUserAgreement
        // cookie is "true".
        Assert.False(login.UserAgreementSigned);
        Assert.Equal((login.UserLoginGuid.ToString(), "true"), (_Cookie(response, "utoken"), _Cookie(response, "pendingUserAgreement")));
        var row = _factory.WithContext(c => c.UserLogins.Single(l => l.UserLoginGuid == login.UserLoginGuid));
        Assert.Equal(user.UserId, row.UserId);
        // The new session times out in the future, expires after it times out, and has no logout
        // time yet.
        Assert.True(row.TimeoutDate > DateTime.Now && row.ExpirationDate > row.TimeoutDate && row.LogOutDate == null);

        await _Read<LoginViewModel>(await _factory.CreateClient().PostAsync("/api/Login/Logout", _Form(("userLoginGuid", login.UserLoginGuid))));
        Assert.NotNull(_factory.WithContext(c => c.UserLogins.Single(l => l.UserLoginGuid == login.UserLoginGuid).LogOutDate));
        // After logout, the same token is refused with 401.
        Assert.Equal(HttpStatusCode.Unauthorized, (await _factory.ClientFor(login.UserLoginGuid).PostAsync("/api/Login/EndMasquerade", null)).StatusCode);
    }

    [Fact]
    public async Task WrongPasswordUnknownNameAndInactiveUserAreRefused()
    {
        var agency = _factory.AddAgency(_Unique("Refusing Agency "));
        // This user is disposed, so a correct password must still be refused with the
        // inactive-account message.
        _AddKeystoneUser(agency.AgencyId, UserTypeEnum.LocalAdministrator, "copos.localadmin", 3, disposed: true);
        // The login rows are counted first, so the end of the test can show that no failed attempt
        // added a session.
        int logins = _factory.WithContext(c => c.UserLogins.Count());

        foreach (var (username, password, message) in new[] {
            ("copos.user", "wrong", "The username or password is incorrect."),
            ("nobody", Password, "The username or password is incorrect."),
            ("copos.localadmin", Password, "Your COPOS account is inactive. Please contact your local administrator.") })
        {
            var response = await _Login(username, password);
            var login = await _Read<LoginViewModel>(response);
            Assert.Equal((false, message), (login.LoginSuccess, login.LoginFailedMessage));
            // A failed login must not set the token cookie.
            Assert.Null(_Cookie(response, "utoken"));
        }
        Assert.Equal(logins, _factory.WithContext(c => c.UserLogins.Count()));
    }

    [Fact]
    public async Task KeystoneAccountWithoutCoposUserRequestsAccessAndItIsStoredAndMailed()
    {
        var agency = _factory.AddAgency(_Unique("Requested Agency "));
        // The test expects an email at example.org to suggest this agency, even though that domain
        // entry has a leading "@" and a space after the comma.
        _UpdateAgency(agency.AgencyId, a => a.Domains = "example.net, @example.org");
        // The agency runs only work type 1, which is why only the first entry below is enabled.
        _GiveWorkTypes(agency.AgencyId, null, WorkTypeEnum.CSBG);
        // This local administrator is the one expected to receive the access-request mail.
        var localAdmin = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.LocalAdministrator, _Unique("localadmin")).User;

        var response = await _Login("copos.norecord", Password);
        var login = await _Read<LoginViewModel>(response);
        // Account 6 authenticates but has no COPOS user. The login succeeds without access, and
        // its Keystone GUID is returned.
        Assert.Equal((true, false, _KeystoneGuid(6)), (login.LoginSuccess, login.CoposAccessApproved, login.KeystoneGuid));
        // A keystoneGuid cookie is set instead of a session token.
        Assert.Equal((_KeystoneGuid(6), null), (_Cookie(response, "keystoneGuid"), _Cookie(response, "utoken")));

        var client = _factory.CreateClient();
        var form = await _Read<RequestSystemAccessViewModel>(await client.GetAsync("/api/Login/GetRequestSystemAccessViewModel?keystoneGuid=" + login.KeystoneGuid));
        // The name and email are expected to come from the Keystone account. The agency is
        // suggested from the email domain.
        Assert.Equal(("Riley", "Quinn", "riley.quinn@example.org", agency.AgencyId), (form.FirstName, form.LastName, form.Email, form.SuggestedAgencyId));
        var workTypes = await _Read<RequestSystemAccessWorkTypesViewModel>(await client.GetAsync($"/api/Login/GetRequestSystemAccessWorkTypesViewModel?agencyId={agency.AgencyId}&keystoneGuid={login.KeystoneGuid}"));
        Assert.Equal(new[] { true, false }, workTypes.WorkTypes.Select(w => w.Enabled));

        // Only programs the agency runs can be asked for.
        var refused = await _Read<RequestSystemAccessResponseViewModel>(await client.PostAsync("/api/Login/RequestSystemAccess", _Form(("AgencyId", agency.AgencyId), ("KeystoneGuid", login.KeystoneGuid), ("WorkTypes[0].WorkTypeId", 2))));
        // Nothing was stored for the refused request, as the Single lookup below shows.
        Assert.False(refused.AccessRequestSent);

        var sent = await _Read<RequestSystemAccessResponseViewModel>(await client.PostAsync("/api/Login/RequestSystemAccess", _Form(("AgencyId", agency.AgencyId),
            ("Phone", "717-555-0199"), ("Ext", "12"), ("Email", "riley.quinn@example.org"), ("KeystoneGuid", login.KeystoneGuid), ("WorkTypes[0][WorkTypeId]", 1))));
        Assert.True(sent.AccessRequestSent);
        var stored = _factory.WithContext(c => c.UserKeystoneLoginInformations.Single(k => k.KeystoneIduserGuid == login.KeystoneGuid));
        // No COPOS user exists yet, so UserId is null. The extension is kept as text.
        Assert.Equal(("copos.norecord", agency.AgencyId, true, "12", (int?)null), (stored.Username, stored.AgencyId, stored.AccessRequested, stored.Extension, stored.UserId));
        Assert.Equal(new[] { 1 }, _factory.WithContext(c => c.UserKeystoneLoginInformationWorkTypes.Where(w => w.KeystoneIDUserGuid == login.KeystoneGuid).Select(w => w.WorkTypeId).ToList()));
        // The folder also holds the signed agreements mailed by the other tests.
        var mail = Assert.Single(Directory.GetFiles(_factory.MailDirectory, "*.eml").Select(File.ReadAllText), m => m.Contains(localAdmin.Email!));
        Assert.Contains("Riley Quinn", mail);
    }

    [Fact]
    public async Task UserSignsTheAgreementAndSignsAgainAfterANewAgreementDate()
    {
        var agency = _factory.AddAgency(_Unique("Terms Agency "));
        // This makes sure an agreement row exists before the terms page is read.
        _AddAgreement();
        var (signer, token) = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.User, _Unique("signer"));
        var adminToken = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.SystemAdministrator, _Unique("admin")).Token;
        var client = _factory.CreateClient();

        var terms = await _Read<TermsViewModel>(await client.GetAsync("/api/Login/GetTermsViewModel?userLoginGuid=" + token));
        Assert.Equal("/documents/UserAgreement.html", terms.CurrentAgreementFilePath);
        Assert.True(await _Read<bool>(await client.GetAsync("/api/Login/SignUserAgreement?userLoginGuid=" + token)));
        Assert.Equal(1, _factory.WithContext(c => c.UserAgreements.Count(a => a.UserId == signer.UserId)));
        // The agreement mail goes to the signer and carries the agreement as an attachment.
        Assert.Contains(Directory.GetFiles(_factory.MailDirectory, "*.eml").Select(File.ReadAllText),
            m => m.Contains("To: " + signer.Email) && m.Contains("Subject: COPOS User Agreement") && m.Contains("application/octet-stream; name=\"COPOS User Agreement"));

        // Only an administrator may set a new agreement date. A plain user gets a 500.
        Assert.Equal(HttpStatusCode.InternalServerError, (await client.PostAsync("/api/Reports/InsertNewUserAgreementDate", _Form(("userLoginGuid", token)))).StatusCode);
        // The administrator's new date makes the earlier signature out of date. This response is
        // not checked.
        await client.PostAsync("/api/Reports/InsertNewUserAgreementDate", _Form(("userLoginGuid", adminToken)));
        Assert.True(await _Read<bool>(await client.GetAsync("/api/Login/SignUserAgreement?userLoginGuid=" + token)));
        // Signing again adds a second row rather than replacing the first.
        Assert.Equal(2, _factory.WithContext(c => c.UserAgreements.Count(a => a.UserId == signer.UserId)));
    }

    [Fact]
    public async Task UserSelectsAReportingPeriodOfItsAgencyAndPrograms()
    {
        var agency = _factory.AddAgency(_Unique("Reporting Agency "));
        // This report is added before the agency's first report, and the selection list is
        // expected to leave it out.
        int before = _AddReport("CSBG before", WorkTypeEnum.CSBG);
        int csbg = _AddReport("CSBG 2026", WorkTypeEnum.CSBG);
        int wap = _AddReport("WAP 2026", WorkTypeEnum.WAP);
        _UpdateAgency(agency.AgencyId, a => a.FirstReportId = csbg);
        var (user, token) = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.User, _Unique("picker"));
        // The user gets only CSBG, while the agency also runs WAP. So the WAP report is hidden and
        // only the first work type is enabled.
        _GiveWorkTypes(agency.AgencyId, user.UserId, WorkTypeEnum.CSBG);
        _GiveWorkTypes(agency.AgencyId, null, WorkTypeEnum.WAP);

        // The client is built with no selected work type, as before any report is chosen.
        var client = _factory.ClientFor(token, workTypeId: null);
        var selection = await _Read<ReportSelectionViewModel>(await client.GetAsync("/api/Reports/GetReportSelectionViewModel?userLoginGuid=" + token));
        var reportIds = selection.Reports.Select(r => r.ReportId).ToList();
        Assert.Contains(csbg, reportIds);
        Assert.DoesNotContain(before, reportIds);
        Assert.DoesNotContain(wap, reportIds);
        Assert.Equal(new[] { true, false }, selection.WorkTypes.Select(w => w.Enabled));

        var response = await client.PostAsync("/api/Reports/SetSelectedReportId", JsonContent.Create(new { reportId = csbg }));
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Equal((csbg.ToString(), "1"), (_Cookie(response, "selectedReportId"), _Cookie(response, "selectedWorkTypeId")));
        // Choosing the report also stores its work type on the session row.
        Assert.Equal(1, _factory.WithContext(c => c.UserLogins.Single(l => l.UserLoginGuid == token).WorkTypeId));
    }

    // The State Office reports on nothing; its aggregate read-only user picks any report, statewide.
    [Fact]
    public async Task AggregateReadonlyUserSelectsAnyReportingPeriod()
    {
        // This agency has no first report set, yet the aggregate read-only user must still see the
        // CSBG report.
        var state = _factory.AddAgency(_Unique("Aggregate State "));
        int csbg = _AddReport("CSBG aggregate", WorkTypeEnum.CSBG);
        var (user, token) = _factory.AddUserWithLogin(state.AgencyId, UserTypeEnum.AggregateReadonly, _Unique("aggregate"));
        _GiveWorkTypes(state.AgencyId, user.UserId, WorkTypeEnum.CSBG);

        var selection = await _Read<ReportSelectionViewModel>(await _factory.ClientFor(token, workTypeId: null).GetAsync("/api/Reports/GetReportSelectionViewModel?userLoginGuid=" + token));
        Assert.Contains(csbg, selection.Reports.Select(r => r.ReportId));
    }

    [Fact]
    public async Task MasqueradeIsForASystemAdministratorOnly()
    {
        var state = _factory.AddAgency(_Unique("State Office "));
        var agency = _factory.AddAgency(_Unique("Masqueraded Agency "));
        int report = _AddReport("CSBG masquerade", WorkTypeEnum.CSBG);
        // The agency's first report is set so it qualifies for the masquerade list for this
        // report.
        _UpdateAgency(agency.AgencyId, a => a.FirstReportId = report);
        _GiveWorkTypes(agency.AgencyId, null, WorkTypeEnum.CSBG);
        var admin = _factory.ClientFor(_factory.AddUserWithLogin(state.AgencyId, UserTypeEnum.SystemAdministrator, _Unique("sysadmin")).Token);
        var user = _factory.ClientFor(_factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.User, _Unique("user")).Token);
        // Disposed agencies are left out, and only agencies with this report's work type are
        // listed.
        string agenciesUrl = $"/api/Agencies/GetAgenciesForMasquerade/{report}?includeAllDisposed=false&ignoreWorkType=false";

        Assert.Contains(agency.AgencyId, (await _Read<AgencyMasqueradeViewModel>(await admin.GetAsync(agenciesUrl))).Agencies.Select(a => a.AgencyId));
        var started = await admin.PostAsync($"/api/Login/StartMasquerade?agencyId={agency.AgencyId}", null);
        // Starting a masquerade sets the agency and the masquerade flag as cookies.
        Assert.Equal((HttpStatusCode.OK, agency.AgencyId.ToString(), "true"), (started.StatusCode, _Cookie(started, "selectedAgencyId"), _Cookie(started, "isMasquerading")));
        var ended = await admin.PostAsync("/api/Login/EndMasquerade", null);
        // Ending it sets selectedAgencyId to an empty value and isMasquerading to "false", rather
        // than leaving the cookies unset.
        Assert.Equal(("", "false"), (_Cookie(ended, "selectedAgencyId"), _Cookie(ended, "isMasquerading")));

        // A plain user gets an empty agency list, not an error.
        Assert.Empty((await _Read<AgencyMasqueradeViewModel>(await user.GetAsync(agenciesUrl))).Agencies);
        var refused = await user.PostAsync($"/api/Login/StartMasquerade?agencyId={agency.AgencyId}", null);
        // A plain user is refused with 401, and no masquerade cookie is set.
        Assert.Equal((HttpStatusCode.Unauthorized, null), (refused.StatusCode, _Cookie(refused, "isMasquerading")));
    }

    [Fact]
    public async Task ActiveUsersListsOpenSessionsToASystemAdministrator()
    {
        var agency = _factory.AddAgency(_Unique("Active Agency "));
        var adminToken = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.SystemAdministrator, _Unique("admin")).Token;
        var (active, activeToken) = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.User, _Unique("active"));
        var (gone, goneToken) = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.User, _Unique("gone"));
        var client = _factory.CreateClient();
        // The logged-out session must not appear in the active-user list.
        await client.PostAsync("/api/Login/Logout", _Form(("userLoginGuid", goneToken)));

        // Records the page and work type 2 for this session and returns the new timeout, which
        // must be more than 25 minutes ahead.
        var timeout = await _Read<DateTime>(await client.PostAsync("/api/Login/UpdateActiveUserInfo", _Form(("CurrentUrl", "/Auth/Dashboard"), ("WorkTypeId", 2), ("userLoginGuid", activeToken))));
        Assert.True(timeout > DateTime.Now.AddMinutes(25));

        var users = await _Read<List<ActiveUserViewModel>>(await client.GetAsync("/api/Login/GetActiveUsers?userLoginGuid=" + adminToken));
        var row = Assert.Single(users, u => u.Username == active.UserName);
        // Work type 2 is shown by its name, WAP.
        Assert.Equal(("/Auth/Dashboard", "WAP", agency.AgencyName), (row.CurrentPage, row.WorkTypeName, row.AgencyName));
        Assert.DoesNotContain(users, u => u.Username == gone.UserName);
        // A non-administrator asking for the list gets a 500.
        Assert.Equal(HttpStatusCode.InternalServerError, (await client.GetAsync("/api/Login/GetActiveUsers?userLoginGuid=" + activeToken)).StatusCode);
    }

    [Fact]
    public async Task ReportDetailsSaveForASystemAdministratorWithUniqueJobNames()
    {
        var agency = _factory.AddAgency(_Unique("Details Agency "));
        var admin = _factory.ClientFor(_factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.SystemAdministrator, _Unique("admin")).Token);
        var user = _factory.ClientFor(_factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.User, _Unique("user")).Token);
        int report = _AddReport("CSBG details", WorkTypeEnum.CSBG);
        // Builds a SaveReport body for this report with quarter 2 and one job per name given.
        object Details(params string[] jobs) => new { reportId = report, name = "CSBG details 2026", currentQuarter = 2, workTypeId = 1, jobs = jobs.Select(j => new { name = j }) };

        Assert.Equal("Invalid Permissions", (await _Read<SaveReportResponse>(await user.PostAsJsonAsync("/api/Reports/SaveReport", Details()))).Message);
        // "Food Bank" and "food bank " count as one name once case and the trailing space are
        // ignored. The duplicate is reported once, spelled as it was first given.
        var duplicate = await _Read<SaveReportResponse>(await admin.PostAsJsonAsync("/api/Reports/SaveReport", Details("Food Bank", "food bank ")));
        Assert.Equal((false, "Food Bank"), (duplicate.Success, Assert.Single(duplicate.DuplicateJobNames!)));
        Assert.True((await _Read<SaveReportResponse>(await admin.PostAsJsonAsync("/api/Reports/SaveReport", Details("Food Bank", "Shelter")))).Success);

        var saved = _factory.WithContext(c => c.Reports.Where(r => r.ReportId == report).Select(r => new { r.Name, r.CurrentQuarter, Jobs = r.Jobs.Count }).Single());
        // The name, quarter 2 and exactly two jobs are stored after the successful save.
        Assert.Equal(("CSBG details 2026", 2, 2), (saved.Name, saved.CurrentQuarter, saved.Jobs));
    }
}

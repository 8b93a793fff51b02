/*
 * Tests the dashboard and navigation endpoints end to end against a running app and its own test
 * database. The constructor builds a shared fixture in that database: one CSBG report with lock
 * dates relative to today, a crisis contact, a target submission, a board vacancy, one
 * organizational standard, and two report parts. Each test then creates a user of a given type,
 * gets a logged-in client for that user, and asserts on the JSON the endpoints return. Tests that
 * need more, such as a WAP report, another agency or a permission, add it to the database first
 * through WithContext.
 */
using System.Net;
using System.Text.Json.Nodes;
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Tests;

/// <summary>
/// The dashboard (J6) and the navigation menu with its bookmark (J7), over a CSBG report that has
/// target numbers, a mid-range and a full-year report.
/// </summary>
public class DashboardTests : IClassFixture<CoposFactory>
{
    /// <summary>
    /// Shared by every test in the class. The factory and its database outlive each test instance,
    /// so rows added by one test are visible to later ones.
    /// </summary>
    private readonly CoposFactory _factory;
    /// <summary>
    /// The agency whose dashboard and menu are under test. A random suffix keeps its name distinct
    /// from agencies that other test instances add to the same database.
    /// </summary>
    private readonly Agency _agency;
    /// <summary>
    /// Id of the CSBG report seeded below. Every dashboard and navigation request passes it as
    /// reportId.
    /// </summary>
    private readonly int _reportId;

    /// <summary>
    /// xUnit builds a new instance for each test, so this seeding runs once per test and adds a
    /// fresh agency and report each time.
    /// </summary>
    public DashboardTests(CoposFactory factory)
    {
        _factory = factory;
        // Starts the app host before the seeding, so the database is ready when WithContext
        // resolves a context.
        _factory.CreateClient();
        _agency = factory.AddAgency("Dashboard Agency " + Guid.NewGuid().ToString("N")[..6]);
        _reportId = factory.WithContext(c =>
        {
            // The lock dates are relative to today, so the asserted day counts are the same on any
            // run. Quarter2LockDate five days ago makes Mid-Range 5 days overdue. The target lock
            // 60 days ago against a submission 70 days ago gives the -10 days late that the
            // administrator test expects.
            var report = new Report { Name = "2024", StartDate = new DateTime(2024, 1, 1), WorkTypeId = (int)WorkTypeEnum.CSBG, CurrentQuarter = 2, QuarterlyReport = false,
                TargetLockDateApplicable = true, TargetLockDate = DateTime.Today.AddDays(-60), Quarter2LockDate = DateTime.Today.AddDays(-5), Quarter4LockDate = DateTime.Today.AddDays(100) };
            // Saved here so that report.ReportId is set before the submission and the parts below
            // reference it.
            c.Reports.Add(report);
            c.SaveChanges();
            // Read back on the dashboard as crisisContactName.
            c.Agencies.Single(a => a.AgencyId == _agency.AgencyId).CrisisContact = "Crisis Line";
            c.TargetNumbersSubmitteds.Add(new TargetNumbersSubmitted { AgencyId = _agency.AgencyId, ReportId = report.ReportId, Date = DateTime.Today.AddDays(-70) });
            // Four months old, so the vacancy counts as older than three months now, but not in
            // the board history month three months back.
            c.BoardVacancies.Add(new BoardVacancy { AgencyId = _agency.AgencyId, SectorId = (int)BoardSector.Public, StartDate = DateTime.Now.AddMonths(-4) });
            // One goal with one category and one required standard. Nothing is marked met, so the
            // dashboard reports 0 of 1.
            var goal = new OsGoal { GoalText = "Goal 1: Consumer Input", GoalOrder = 1 };
            goal.OsCategories.Add(new OsCategory { CategoryName = "1: Consumer Input", CategoryOrder = 1, HelpText = "",
                OsStandards = { new OsStandard { Text = "Low-income participation", ShortText = "1.1", Private = true, Required = true, StandardOrder = 1, HelpText = "" } } });
            c.OsGoals.Add(goal);
            // Module 2 has one section and Module 4 has none. The menu tests rely on both cases: a
            // section link versus a part link.
            var part = new Part { ReportId = report.ReportId, Ptext = "Module 2", LinkName = "Module 2", LinkOrder = 1, Sections = { new Section { Sname = "A", LinkName = "Section A", Sorder = 1 } } };
            c.Parts.AddRange(part, new Part { ReportId = report.ReportId, Ptext = "Module 4", LinkName = "Module 4", LinkOrder = 2 });
            c.SaveChanges();
            // Needs the SectionId created by the SaveChanges above. The completed section makes
            // Section A show as valid in the menu.
            c.SectionCompleteds.Add(new SectionCompleted { AgencyId = _agency.AgencyId, SectionId = part.Sections.Single().SectionId, Date = DateTime.Now });
            c.SaveChanges();
            return report.ReportId;
        });
    }

    /// <summary>
    /// Fails the test on any status other than 200, then parses the body. The null-forgiving
    /// operator assumes the body is JSON and not the literal null.
    /// </summary>
    private async Task<JsonNode> _Get(HttpClient client, string url)
    {
        var response = await client.GetAsync(url);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return JsonNode.Parse(await response.Content.ReadAsStringAsync())!;
    }

    /// <summary>
    /// Creates a user with a login for the given agency (this test's agency by default). Returns a
    /// client bound to the login token and to the report (the seeded one by default), along with
    /// the token and user for form posts and database checks.
    /// </summary>
    private (HttpClient Client, Guid Token, User User) _User(UserTypeEnum userType, int? agencyId = null, int? reportId = null)
    {
        var (user, token) = _factory.AddUserWithLogin(agencyId ?? _agency.AgencyId, userType, userType + Guid.NewGuid().ToString("N")[..6]);
        return (_factory.ClientFor(token, reportId: reportId ?? _reportId), token, user);
    }

    [Fact]
    public async Task AgencyUserSeesTheAgencyDashboardAndUpdatesContactDetails()
    {
        // An executive director of the seeded agency, so the agency dashboard is shown and not the
        // statewide one.
        var (client, token, user) = _User(UserTypeEnum.ExecutiveDirector);
        var dashboard = await _Get(client, $"/api/Dashboard/GetDashboardViewModel?reportId={_reportId}");

        // The crisis contact comes from the seeded agency. "Mid-Range" is the text for
        // CurrentQuarter 2 on a report with QuarterlyReport false.
        Assert.Equal((false, true, "Mid-Range", "Crisis Line", true), ((bool)dashboard["isAdminDashboard"]!, (bool)dashboard["dashboardSupported"]!,
            (string)dashboard["quarterText"]!, (string)dashboard["crisisContactName"]!, (bool)dashboard["loggedInUserIsExecutiveDirector"]!));
        var submissions = dashboard["quarterlySubmissions"]!.AsArray();
        // The three submissions of a non-quarterly report, in order. Only Target Numbers has a
        // submission date, and Mid-Range is five days past its lock date.
        Assert.Equal(new[] { "Target Numbers", "Mid-Range", "Full Year" }, submissions.Select(s => (string)s!["quarterlyReportName"]!));
        Assert.Equal((true, false, 5), (submissions[0]!["submissionDate"] != null, submissions[1]!["submissionDate"] != null, (int)submissions[1]!["daysOverdue"]!));
        // Reports needs attention for the overdue Mid-Range, standards for the unmet one, and
        // Board for the vacancy. The first item links to Mid-Range.
        Assert.Equal(new[] { "Reports", "Organizational Standards", "Board" }, dashboard["needsAttention"]!["rows"]!.AsArray().Select(r => (string)r!["headerText"]!));
        Assert.Equal("Mid-Range", (string)dashboard["needsAttention"]!["rows"]![0]!["items"]![0]!["linkText"]!);
        var goal = dashboard["osGoals"]![0]!;
        Assert.Equal((0, 1, 1), ((int)goal["standardsMet"]!, (int)goal["standardsCount"]!, (int)dashboard["maxStandardsInCategory"]!));
        var board = dashboard["boardHistories"]!.AsArray();
        // The history has twelve entries, read here with the last as the current month. The
        // four-month-old vacancy shows there as one public vacancy older than three months.
        Assert.Equal((12, 1, true), (board.Count, (int)board[11]!["publicVacancyCount"]!, (bool)board[11]!["hasVacancyOlderThanThreeMonths"]!));
        // Index 8 is three months before the last entry: the vacancy exists but is not yet older
        // than three months. Index 6, five months back, predates it, so there is no data.
        Assert.Equal((false, true, false), ((bool)board[6]!["dataExists"]!, (bool)board[8]!["dataExists"]!, (bool)board[8]!["hasVacancyOlderThanThreeMonths"]!));

        // The login token travels in the form as userLoginGuid. Reading the dashboard again shows
        // the saved phone, extension and email.
        var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["Phone"] = "(717) 555-1234", ["Ext"] = "12", ["Email"] = "new@example.org", ["userLoginGuid"] = token.ToString() });
        Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("/api/Dashboard/UpdateUserInfo", form)).StatusCode);
        dashboard = await _Get(client, $"/api/Dashboard/GetDashboardViewModel?reportId={_reportId}");
        Assert.Equal(("(717) 555-1234", "12", "new@example.org"), ((string)dashboard["userPhone"]!, (string)dashboard["userExt"]!, (string)dashboard["userEmail"]!));
    }

    [Fact]
    public async Task AdministratorSeesTheStatewideDashboard()
    {
        // An administrator belongs to an agency of its own. The test then checks that this agency
        // is left out of the statewide summaries.
        var stateAgency = _factory.AddAgency("State Office " + Guid.NewGuid().ToString("N")[..6]);
        var (client, _, _) = _User(UserTypeEnum.SystemAdministrator, stateAgency.AgencyId);
        var dashboard = await _Get(client, $"/api/Dashboard/GetDashboardViewModel?reportId={_reportId}");

        Assert.True((bool)dashboard["isAdminDashboard"]!);
        var summaries = dashboard["agencySummaries"]!.AsArray();
        Assert.DoesNotContain(summaries, s => (string)s!["agencyName"]! == stateAgency.AgencyName);
        var summary = summaries.Single(s => (string)s!["agencyName"]! == _agency.AgencyName)!;
        // The seeded vacancy appears in the agency's summary just as on its own dashboard.
        Assert.Equal((1, true), ((int)summary["publicVacancyCount"]!, (bool)summary["publicVacancyOlderThanThreeMonths"]!));
        Assert.Equal((0, 1), ((int)summary["standardCategoryCompliances"]![0]!["standardsMet"]!, (int)summary["standardCategoryCompliances"]![0]!["standardsCount"]!));
        // Target numbers were submitted 70 days ago against a lock 60 days ago, so they are -10
        // days late, that is, ten days early.
        Assert.Equal(-10, (int)summary["quarterlySubmissionStatuses"]![0]!["daysLate"]!);
        var target = dashboard["quarterlySubmission"]![0]!;
        // Every summarised agency is counted for the target submission. The seeded agency's
        // submission makes at least one count as submitted.
        Assert.Equal((int)target["agencyCount"]!, summaries.Count);
        Assert.True((int)target["agenciesSubmittedCount"]! >= 1);
    }

    // Aggregate read-only users and WAP reports have no dashboard; an administrator masquerading sees
    // the agency's; anyone else asking for another agency is refused.
    [Fact]
    public async Task DashboardIsChosenByUserTypeReportAndMasquerade()
    {
        // A WAP report with no lock dates, used to show that a User still gets a dashboard with
        // alerts on it.
        var wapReportId = _factory.WithContext(c =>
        {
            var report = new Report { Name = "WAP 2024", StartDate = new DateTime(2024, 1, 1), WorkTypeId = (int)WorkTypeEnum.WAP };
            c.Reports.Add(report);
            c.SaveChanges();
            return report.ReportId;
        });
        var (readonlyClient, _, _) = _User(UserTypeEnum.AggregateReadonly);
        Assert.False((bool)(await _Get(readonlyClient, $"/api/Dashboard/GetDashboardViewModel?reportId={_reportId}"))["dashboardSupported"]!);
        var (userClient, _, _) = _User(UserTypeEnum.User);
        var wap = await _Get(userClient, $"/api/Dashboard/GetDashboardViewModel?reportId={wapReportId}");
        Assert.Equal((false, true), ((bool)wap["dashboardSupported"]!, (bool)wap["showAlerts"]!));

        var otherAgency = _factory.AddAgency("Other " + Guid.NewGuid().ToString("N")[..6]);
        // Asking for another agency's dashboard without masquerading ends in a server error, not
        // an empty dashboard.
        Assert.Equal(HttpStatusCode.InternalServerError, (await userClient.GetAsync($"/api/Dashboard/GetDashboardViewModel?reportId={_reportId}&agencyId={otherAgency.AgencyId}")).StatusCode);
        var (adminClient, _, _) = _User(UserTypeEnum.SystemAdministrator, otherAgency.AgencyId);
        // Passing agencyId together with isMasquerading=true makes an administrator of another
        // agency see this agency's dashboard instead of the statewide one.
        var masquerade = await _Get(adminClient, $"/api/Dashboard/GetDashboardViewModel?reportId={_reportId}&agencyId={_agency.AgencyId}&isMasquerading=true");
        Assert.Equal((false, _agency.AgencyName), ((bool)masquerade["isAdminDashboard"]!, (string)masquerade["agencyName"]!));
    }

    // The organisation record for all but executive directors and aggregate readers, users for administrators.
    [Theory]
    [InlineData(UserTypeEnum.User, "Organization Record,Report Submission,Board and Key Staff,Status Report,Report Override,Manage Initiatives,Search Initiatives,Organizational Standards,Download Reports")]
    [InlineData(UserTypeEnum.ExecutiveDirector, "User Management,Report Submission,Board and Key Staff,Status Report,Report Override,Manage Initiatives,Search Initiatives,Organizational Standards,Download Reports")]
    public async Task OrganizationMenuLinksThePagesTheUserMayUse(UserTypeEnum userType, string links)
    {
        // The user has no part permissions, so only the Organization tree is checked here.
        var (client, _, _) = _User(userType);
        var menu = await _Get(client, $"/api/Navigation/GetNavigation?reportId={_reportId}&currentUrl=/Auth/Dashboard");

        // The expected list is the exact order and set of link texts, joined with commas.
        var tree = menu["trees"]!.AsArray().Single(t => (string)t!["text"]! == "Organization")!;
        Assert.Equal(links, string.Join(",", tree["links"]!.AsArray().Select(l => (string)l!["text"]!)));
    }

    [Fact]
    public async Task MenuShowsTheUsersPagesAndABookmarkIsSavedAndRemoved()
    {
        // The token is needed for the bookmark posts, and the user id for the permission and for
        // reading bookmarks back.
        var (client, token, user) = _User(UserTypeEnum.User);
        _factory.WithContext(c =>
        {
            var partId = c.Parts.Single(p => p.ReportId == _reportId && p.LinkOrder == 1).PartId;
            // Read and write on Module 2 only. The menu must then show Module 2 and leave out
            // Module 4.
            c.UserPermissions.Add(new UserPermission { UserId = user.UserId, PartId = partId, ReadAccess = true, WriteAccess = true });
            return c.SaveChanges();
        });
        var menu = await _Get(client, $"/api/Navigation/GetNavigation?reportId={_reportId}&currentUrl=/Admin/Alerts");

        var mainLinks = menu["mainLinks"]!.AsArray();
        Assert.Equal(new[] { "Dashboard", "Alerts", "Select Reporting Period", "Log Out" }, mainLinks.Select(l => (string)l!["text"]!));
        // Alerts is marked selected because currentUrl is /Admin/Alerts.
        Assert.True((bool)mainLinks[1]!["isSelected"]!);
        var trees = menu["trees"]!.AsArray();
        // Module 4 is absent because the user has no permission on it.
        Assert.Equal(new[] { "Module 2", "Organization" }, trees.Select(t => (string)t!["text"]!));
        // Section A is valid because the constructor marked it completed for this agency.
        Assert.Equal(("Section A", true), ((string)trees[0]!["links"]![0]!["text"]!, (bool)trees[0]!["links"]![0]!["isValid"]!));
        Assert.Equal((_agency.AgencyName, false), ((string)menu["agencyName"]!, (bool)menu["showNoReportPermissionsMessage"]!));

        // Adds the login token to each form and requires a 200 response.
        async Task Post(string action, Dictionary<string, string> fields)
        {
            fields["userLoginGuid"] = token.ToString();
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("/api/Navigation/" + action, new FormUrlEncodedContent(fields))).StatusCode);
        }
        // Reads straight from the database, not through the API, so the test sees what was stored.
        List<UserBookmark> Bookmarks() => _factory.WithContext(c => c.UserBookmarks.Where(b => b.UserId == user.UserId).ToList());
        // Two saves for the same report leave a single bookmark, holding the later URL with a
        // timeout in the future.
        await Post("SaveUserBookmark", new() { ["ReportId"] = _reportId.ToString(), ["Url"] = "/Auth/StatusReport" });
        await Post("SaveUserBookmark", new() { ["ReportId"] = _reportId.ToString(), ["Url"] = "/Auth/Dashboard" });
        var bookmark = Assert.Single(Bookmarks());
        Assert.Equal("/Auth/Dashboard", bookmark.Url);
        Assert.True(bookmark.TimeoutDate > DateTime.Now);
        // The form carries only the token, and afterwards no bookmark remains for the user.
        await Post("DeleteUserBookmarks", new());
        Assert.Empty(Bookmarks());
    }

    // A User without permissions sees no report part and is told so; an administrator also has the
    // administration link and its page's state, which nobody else gets.
    [Fact]
    public async Task MenuFollowsPermissionsAndUserType()
    {
        // A fresh User with no part permissions for this report.
        var (userClient, userToken, _) = _User(UserTypeEnum.User);
        var menu = await _Get(userClient, $"/api/Navigation/GetNavigation?reportId={_reportId}&currentUrl=/Auth/Dashboard");
        Assert.True((bool)menu["showNoReportPermissionsMessage"]!);
        Assert.Equal(new[] { "Organization" }, menu["trees"]!.AsArray().Select(t => (string)t!["text"]!));
        Assert.DoesNotContain(menu["trees"]![0]!["links"]!.AsArray(), l => (string)l!["url"]! == "/Auth/AgencyDataWheel");
        // The administration view model is refused to a non-administrator with a server error.
        Assert.Equal(HttpStatusCode.InternalServerError, (await userClient.GetAsync($"/api/Navigation/GetAdminViewModel?reportId={_reportId}&userLoginGuid={userToken}")).StatusCode);

        // Administrators see every part, Module 4 included, without any permission rows, plus Work
        // Plan and the administration main link.
        var (adminClient, adminToken, _) = _User(UserTypeEnum.SystemAdministrator);
        menu = await _Get(adminClient, $"/api/Navigation/GetNavigation?reportId={_reportId}&currentUrl=/Auth/Dashboard");
        Assert.Contains(menu["mainLinks"]!.AsArray(), l => (string)l!["url"]! == "/Admin/Admin");
        Assert.Equal(new[] { "Module 2", "Module 4", "Work Plan", "Organization" }, menu["trees"]!.AsArray().Select(t => (string)t!["text"]!));
        // Section links open the entry page, a part without sections its initiatives; the data
        // wheel is for those who see every agency.
        var trees = menu["trees"]!.AsArray();
        Assert.StartsWith("/Auth/ReportSection?sectionId=", (string)trees[0]!["links"]![0]!["url"]!);
        Assert.StartsWith("/Auth/ReportSection?partId=", (string)trees[1]!["links"]![0]!["url"]!);
        Assert.Contains(trees[3]!["links"]!.AsArray(), l => (string)l!["url"]! == "/Auth/AgencyDataWheel");
        var admin = await _Get(adminClient, $"/api/Navigation/GetAdminViewModel?reportId={_reportId}&userLoginGuid={adminToken}");
        // reportYear 2024 comes from the report's start date. A fresh administrator has changes
        // unlocked and no promoted roles.
        Assert.Equal((2024, false, false), ((int)admin["reportYear"]!, (bool)admin["adminChangesLocked"]!, (bool)admin["loggedInUserHasPromotedRoles"]!));
    }

    [Theory]
    [InlineData("/Admin/Admin", "adminLinks")]
    [InlineData("/Admin/QCLog", "tbodyQuestionsComments")]
    [InlineData("/Admin/NewsAndNotesManagement", "tbodyNewsAndNotes")]
    [InlineData("/Admin/Alerts", "alertTables")]
    public async Task PageOpensWithItsContent(string url, string content)
    {
        // A plain client with no login or report. Each page must still return 200 and contain the
        // element id named in the case.
        var response = await _factory.CreateClient().GetAsync(url);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Contains(content, await response.Content.ReadAsStringAsync());
    }
}

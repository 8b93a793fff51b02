/*
 * Tests the community-level initiative endpoints: autosave and save with validation, read-only
 * rules, disposing and restoring initiatives, the administrator's highlights, dashboard and
 * spreadsheet export, and search. InitiativeFactory builds on MailFactory's mail folder, adds its
 * own DirectoryRoot, and inserts the duration, indicator and strategy lookups once per factory.
 * Each test instance makes its own agency and local administrator, and each test makes its own
 * reports, so tests can check exact lists per report. Helpers send initiative fields in the
 * bracketed form keys the page uses and read exported workbooks back with NPOI.
 */
using System.Net;
using System.Text.Json.Nodes;
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using Microsoft.AspNetCore.Hosting;
using NPOI.XSSF.UserModel;

namespace COPOSWeb.Tests;

/// <summary>
/// Mail in a pickup folder, spreadsheets under a DirectoryRoot of its own, and the module 3
/// lookups the script leaves to the content (durations, indicators, strategies).
/// </summary>
public class InitiativeFactory : MailFactory
{
    /// <summary>
    /// This is a unique temporary folder, passed to the host as DirectoryRoot and removed in
    /// Dispose.
    /// </summary>
    public string DirectoryRoot { get; } = Path.Combine(Path.GetTempPath(), "copos-root-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Set once the lookup rows are saved. After that, later test constructors skip seeding.
    /// </summary>
    private bool _seeded;

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        base.ConfigureWebHost(builder);
        builder.UseSetting("DirectoryRoot", DirectoryRoot);
    }

    /// <summary>
    /// Every test constructor calls this. The lookup rows have fixed ids 1 and 2, so inserting them
    /// a second time would clash with the rows already there. The lock on the factory and the
    /// _seeded flag together make the insert run once, even if constructors overlap.
    /// </summary>
    public void EnsureLookups()
    {
        lock (this)
        {
            if (_seeded) return;
            WithContext(c =>
            {
                c.M3InitiativeDurations.AddRange(new M3InitiativeDuration { DurationId = 1, DurationText = "One year" }, new M3InitiativeDuration { DurationId = 2, DurationText = "Several years" });
                // Indicator 1 is the one _Complete selects. Indicator 2 is flagged as an "other"
                // indicator, which the length test uses to trigger the other-text check.
                c.M3InitiativeIndicators.AddRange(new M3InitiativeIndicator { IndicatorId = 1, IndicatorText = "Jobs created", ShortText = "Jobs", StrategyType = 1, Order = 1 },
                    new M3InitiativeIndicator { IndicatorId = 2, IndicatorText = "Other housing indicator", ShortText = "Other", StrategyType = 4, Order = 1, IsOtherIndicator = true });
                c.M3InitiativeStrategies.Add(new M3InitiativeStrategy { StrategyId = 1, StrategyText = "Job fair", ShortText = "Job fair", StrategyType = 1, Order = 1 });
                return c.SaveChanges();
            });
            // The flag is set only after SaveChanges has returned. If the save throws, the flag
            // stays false and the next constructor tries again.
            _seeded = true;
        }
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // The base disposal runs first. The Exists check covers a run that never wrote a
        // spreadsheet.
        if (Directory.Exists(DirectoryRoot)) Directory.Delete(DirectoryRoot, true);
    }
}

/// <summary>
/// xUnit creates one instance per test while sharing the factory, so the constructor below runs
/// before every test.
/// </summary>
public class InitiativeTests : IClassFixture<InitiativeFactory>
{
    private readonly InitiativeFactory _factory;
    private readonly Agency _agency;
    private readonly Guid _local;
    private readonly HttpClient _client;

    public InitiativeTests(InitiativeFactory factory)
    {
        _factory = factory;
        factory.CreateClient();
        // The lookups must exist before any initiative refers to a duration, indicator or strategy
        // id.
        factory.EnsureLookups();
        _agency = factory.WithContext(c =>
        {
            var agency = new Agency { AgencyName = "Agency " + Guid.NewGuid().ToString("N")[..6], ShortText = "AG", WAPShortText = "AG", FirstReportId = 1 };
            c.Agencies.Add(agency);
            c.SaveChanges();
            return agency;
        });
        // This is a local administrator's login token. The default client below and most of the
        // helper calls act as this user.
        _local = factory.AddUserWithLogin(_agency.AgencyId, UserTypeEnum.LocalAdministrator, "local" + Guid.NewGuid().ToString("N")[..6]).Token;
        _client = factory.ClientFor(_local);
    }

    /// <summary>
    /// Adds a CSBG report starting 1 January 2025. A previous report id can be passed to chain it
    /// to an earlier report, as the dispose test does.
    /// </summary>
    private int _AddReport(int? previousReportId = null) => _factory.WithContext(c =>
    {
        var report = new Report { Name = "CSBG " + Guid.NewGuid().ToString("N")[..4], StartDate = new DateTime(2025, 1, 1), WorkTypeId = (int)WorkTypeEnum.CSBG, PreviousReportId = previousReportId };
        c.Reports.Add(report);
        c.SaveChanges();
        return report.ReportId;
    });

    /// <summary>
    /// These are the fields of a fully answered initiative, written as the inner part of the form
    /// key. _AutoSave wraps each key as "initiative[" + key + "]", so "domains][0][domainId"
    /// becomes initiative[domains][0][domainId], the nested form jQuery produces for an array of
    /// objects.
    /// </summary>
    private static readonly (string, string)[] _Complete =
    [
        ("includesCsbgFunds", "true"), ("includesCaresFunds", "false"), ("startDate", "2024-03-01"), ("problem", "Hunger"), ("goal", "Fed families"),
        ("domains][0][domainId", "1"), ("community][communityId", "2"), ("duration][durationId", "2"), ("durationNarrative", "Two years"),
        ("partnershipType][partnershipTypeId", "3"), ("partnerNarrative", "With the food bank"), ("partners][0][partnerType][partnerTypeId", "2"),
        ("partners][0][partners", "Food Bank;Church"), ("indicators][0][indicatorId", "1"), ("indicators][0][selectedAsUltimateOutcome", "true"),
        ("indicators][0][selectedAsOutcomeForThisReportYear", "true"), ("strategies][0][strategyId", "1"), ("progress][progressId", "2"),
        ("status][statusId", "1"), ("impact", "Many fed"), ("lesson", "Start early")
    ];

    /// <summary>
    /// Posts the details as the page's jQuery sends an object: initiative[field][0][member].
    /// </summary>
    private async Task<HttpResponseMessage> _AutoSave(Guid token, int reportId, int initiativeId, string name, params (string Key, string Value)[] fields) =>
        await _factory.ClientFor(token).PostAsync("/api/InitiativeManagement/AutoSaveInitiativeDetails", new FormUrlEncodedContent(
            fields.Append(("initiativeId", initiativeId.ToString())).Append(("initiativeName", name)).Select(f => new KeyValuePair<string, string>("initiative[" + f.Item1 + "]", f.Item2))
                .Append(new("reportId", reportId.ToString())).Append(new("userLoginGuid", token.ToString()))));

    /// <summary>
    /// An initiativeId of 0 asks AutoSave to create a new initiative. The new id is read back from
    /// initiative.initiativeId in the response, and EnsureSuccessStatusCode throws first if the
    /// call failed.
    /// </summary>
    private async Task<int> _Create(int reportId, string name, params (string, string)[] fields)
    {
        var response = await _AutoSave(_local, reportId, 0, name, fields);
        response.EnsureSuccessStatusCode();
        return (int)JsonNode.Parse(await response.Content.ReadAsStringAsync())!["initiative"]!["initiativeId"]!;
    }

    /// <summary>
    /// Every value is turned into text with Convert.ToString, so true is sent as "True" and ints as
    /// decimal digits. userLoginGuid is always added as a form field, as _AutoSave also does.
    /// </summary>
    private async Task<HttpResponseMessage> _Post(string action, Guid token, params (string Key, object Value)[] fields) =>
        await _factory.ClientFor(token).PostAsync("/api/" + action, new FormUrlEncodedContent(
            fields.Select(f => new KeyValuePair<string, string>(f.Key, Convert.ToString(f.Value)!)).Append(new("userLoginGuid", token.ToString()))));

    /// <summary>
    /// Asserts a 200 response before parsing, so a refused call fails here rather than at a later
    /// JSON lookup.
    /// </summary>
    private async Task<JsonNode> _Get(HttpClient client, string url)
    {
        var response = await client.GetAsync(url);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return JsonNode.Parse(await response.Content.ReadAsStringAsync())!;
    }

    /// <summary>
    /// Creates a new system administrator in the test's agency and returns only its login token.
    /// </summary>
    private Guid _Administrator() => _factory.AddUserWithLogin(_agency.AgencyId, UserTypeEnum.SystemAdministrator, "admin" + Guid.NewGuid().ToString("N")[..6]).Token;

    /// <summary>
    /// Reads the first sheet, row by row from 0 to LastRowNum, which is a zero-based index and so
    /// inclusive. Every cell is read as a string, so the export must write text cells and leave no
    /// empty row.
    /// </summary>
    private static List<List<string>> _ReadSheet(byte[] bytes)
    {
        var sheet = new XSSFWorkbook(new MemoryStream(bytes)).GetSheetAt(0);
        return Enumerable.Range(0, sheet.LastRowNum + 1).Select(r => sheet.GetRow(r).Cells.Select(c => c.StringCellValue).ToList()).ToList();
    }

    [Fact]
    public async Task AgencyUserAutoSavesSavesMarksNonReportableAndDisposesInitiatives()
    {
        // Makes three initiatives in one report: one fully answered, one with only a problem, and
        // one with just a name.
        var reportId = _AddReport();
        var pantry = await _Create(reportId, "Food Pantry", _Complete);
        var draft = await _Create(reportId, "Draft", ("problem", "Hunger"));
        var mistake = await _Create(reportId, "Mistake");

        // SaveInitiativeDetails checks the stored answers. The complete initiative must pass, and
        // its partners must come back still joined by semicolons.
        var saved = JsonNode.Parse(await (await _Post("InitiativeManagement/SaveInitiativeDetails", _local, ("initiativeId", pantry), ("reportId", reportId))).Content.ReadAsStringAsync())!;
        Assert.True((bool)saved["detailsValid"]!);
        Assert.Equal("Food Bank;Church", (string?)saved["initiative"]!["partners"]![0]!["partners"]);
        saved = JsonNode.Parse(await (await _Post("InitiativeManagement/SaveInitiativeDetails", _local, ("initiativeId", draft), ("reportId", reportId))).Content.ReadAsStringAsync())!;
        // The draft fails. Its problem message is empty because a problem was given, while the
        // missing goal gets its own message.
        Assert.False((bool)saved["detailsValid"]!);
        Assert.Equal("", (string?)saved["problemErrorMessage"]);
        Assert.Equal("Enter the goal.", (string?)saved["goalErrorMessage"]);
        (await _Post("InitiativeManagement/SetInitiativeNonReportable", _local, ("initiativeId", draft), ("reportId", reportId), ("nonReportable", true))).EnsureSuccessStatusCode();
        (await _Post("InitiativeManagement/SetInitiativeDisposed", _local, ("initiativeId", mistake), ("reportId", reportId), ("disposed", true))).EnsureSuccessStatusCode();

        // Mistake was disposed just above, so it must be missing from the initiatives list and
        // listed only under disposedInitiatives.
        var model = await _Get(_client, $"/api/InitiativeManagement/GetInitiativeManagementViewModel?reportId={reportId}&userLoginGuid={_local}");
        // JsonNode interpolation writes booleans as lowercase JSON text. The expected list puts
        // Draft before Food Pantry and shows Draft as not reportable and invalid.
        Assert.Equal(new[] { "Draft:true:false", "Food Pantry:false:true" }, model["initiatives"]!.AsArray().Select(i => $"{i!["initiativeName"]}:{i["nonReportable"]}:{i["detailsValid"]}"));
        Assert.Equal("Mistake", (string?)model["disposedInitiatives"]![0]!["initiativeName"]);
        Assert.False((bool)model["isReadonly"]!);
        // This counts the two duration rows seeded by EnsureLookups.
        Assert.Equal(2, model["durations"]!.AsArray().Count);
        var details = await _Get(_client, $"/api/InitiativeManagement/GetInitiativeDetailsViewModel?initiativeId={pantry}&reportId={reportId}&userLoginGuid={_local}");
        // With a start date of 2024-03-01 under a report starting 2025-01-01, the expected project
        // year is 2.
        Assert.Equal(2, (int)details["initiative"]!["projectYear"]!);
        Assert.Equal("Fed families", (string?)details["initiative"]!["goal"]);
    }

    [Fact]
    public async Task DetailsCheckLengthsOtherTextsAndKeepOnlyTheChosenRows()
    {
        var reportId = _AddReport();
        var id = await _Create(reportId, "Long", _Complete);
        // Resends the initiative with a 201-character name, community id 8 and only indicator 2 as
        // the ultimate outcome, with other text "abc". The original community and indicator
        // entries are filtered out first.
        var response = await _AutoSave(_local, reportId, id, new string('x', 201), _Complete.Where(f => !f.Item1.StartsWith("indicators") && !f.Item1.StartsWith("community"))
            .Concat([("community][communityId", "8"), ("indicators][0][indicatorId", "2"), ("indicators][0][selectedAsUltimateOutcome", "true"), ("indicators][0][otherText", "abc")]).ToArray());
        var model = JsonNode.Parse(await response.Content.ReadAsStringAsync())!;

        Assert.False((bool)model["detailsValid"]!);
        // The limit is 200 characters, so a name of 201 fails.
        Assert.Equal("The initiative name can be at most 200 characters.", (string?)model["initiativeNameErrorMessage"]);
        Assert.Equal("Enter the community.", (string?)model["communityErrorMessage"]);
        // "abc" is 3 characters, short of the 5 the message asks for.
        Assert.Equal("Describe each other indicator in at least 5 characters.", (string?)model["ultimateIndicatorsErrorMessage"]);
        // Only indicator 2 is left in the database. The indicator 1 row from creation was dropped,
        // so autosave replaces the chosen rows rather than adding to them, and the invalid
        // autosave was still stored.
        Assert.Equal(new[] { 2 }, _factory.WithContext(c => c.M3CommunityIndicators.Where(i => i.InitiativeId == id).Select(i => i.IndicatorId).ToList()));
        var saved = JsonNode.Parse(await (await _Post("InitiativeManagement/SaveInitiativeDetails", _local, ("initiativeId", id), ("reportId", reportId))).Content.ReadAsStringAsync())!;
        // Saving afterwards reports the stored initiative as invalid.
        Assert.False((bool)saved["initiative"]!["detailsValid"]!);
    }

    [Fact]
    public async Task InitiativesAreReadOnlyWithoutWritePermissionForOtherAgenciesAndWhileAnOverrideAwaitsReview()
    {
        var reportId = _AddReport();
        var id = await _Create(reportId, "Mine");
        // A plain user in the same agency, expected to have no write permission.
        var plainUser = _factory.AddUserWithLogin(_agency.AgencyId, UserTypeEnum.User, "plain" + Guid.NewGuid().ToString("N")[..6]).Token;
        var other = _factory.AddAgency("Other");
        // A local administrator of a different agency, expected to be refused outright.
        var otherUser = _factory.AddUserWithLogin(other.AgencyId, UserTypeEnum.LocalAdministrator, "other" + Guid.NewGuid().ToString("N")[..6]).Token;

        var model = await _Get(_factory.ClientFor(plainUser), $"/api/InitiativeManagement/GetInitiativeManagementViewModel?reportId={reportId}&userLoginGuid={plainUser}");
        Assert.True((bool)model["isReadonly"]!);
        Assert.False((bool)model["loggedInUserHasWritePermissions"]!);
        // Writing without permission shows up as a 500, not as a 401.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _AutoSave(plainUser, reportId, id, "Changed")).StatusCode);
        Assert.Equal(HttpStatusCode.InternalServerError, (await _factory.ClientFor(otherUser).GetAsync($"/api/InitiativeManagement/GetInitiativeDetailsViewModel?initiativeId={id}&reportId={reportId}&userLoginGuid={otherUser}")).StatusCode);
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post("InitiativeManagement/SetInitiativeDisposed", otherUser, ("initiativeId", id), ("reportId", reportId), ("disposed", true))).StatusCode);

        // A pending override for this agency and report is expected to lock the report's
        // initiatives even for the local administrator.
        _factory.WithContext(c =>
        {
            c.Overrides.Add(new Override { AgencyId = _agency.AgencyId, ReportId = reportId, Status = (int)OverrideStatus.PendingMelbenexReview, Justification = "", MelbenexResponse = "", SendBackJustification = "" });
            return c.SaveChanges();
        });
        Assert.True((bool)(await _Get(_client, $"/api/InitiativeManagement/GetInitiativeDetailsViewModel?initiativeId={id}&reportId={reportId}&userLoginGuid={_local}"))["isReadonly"]!);
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post("InitiativeManagement/SetInitiativeNonReportable", _local, ("initiativeId", id), ("reportId", reportId), ("nonReportable", true))).StatusCode);
        // The name is still "Mine", showing that none of the refused writes above, including the
        // plain user's "Changed", reached the database.
        Assert.Equal("Mine", _factory.WithContext(c => c.M3CommunityLevelInitiatives.Single(i => i.Id == id).InitiativeName));
    }

    [Fact]
    public async Task OnlyAnInitiativeStartedInThisReportCanBeDisposedAndADisposedOneCanBeRestored()
    {
        var previous = _AddReport();
        // The new report is chained to the previous one through PreviousReportId.
        var reportId = _AddReport(previous);
        var carried = await _Create(previous, "Carried", _Complete);
        // The carried initiative was created under the previous report. Adding a details row for
        // the current report makes it appear there too.
        _factory.WithContext(c =>
        {
            c.M3CommunityDetails.Add(new M3CommunityDetail { InitiativeId = carried, ReportId = reportId, CommunityOtherText = "", DurationNarrative = "", Goal = "", Impact = "", Lesson = "", PartnerNarrative = "", Problem = "" });
            return c.SaveChanges();
        });
        var fresh = await _Create(reportId, "Fresh");

        var model = await _Get(_client, $"/api/InitiativeManagement/GetInitiativeManagementViewModel?reportId={reportId}&userLoginGuid={_local}");
        // Only the initiative started in this report can be disposed.
        Assert.Equal(new[] { "Carried:false", "Fresh:true" }, model["initiatives"]!.AsArray().Select(i => $"{i!["initiativeName"]}:{i["canBeDisposed"]}"));
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post("InitiativeManagement/SetInitiativeDisposed", _local, ("initiativeId", carried), ("reportId", reportId), ("disposed", true))).StatusCode);
        (await _Post("InitiativeManagement/SetInitiativeDisposed", _local, ("initiativeId", fresh), ("reportId", reportId), ("disposed", true))).EnsureSuccessStatusCode();
        // A disposed initiative can't be autosaved. After it is restored below, both initiatives
        // are listed again.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _AutoSave(_local, reportId, fresh, "Edited while disposed")).StatusCode);
        (await _Post("InitiativeManagement/SetInitiativeDisposed", _local, ("initiativeId", fresh), ("reportId", reportId), ("disposed", false))).EnsureSuccessStatusCode();
        Assert.Equal(2, (await _Get(_client, $"/api/InitiativeManagement/GetInitiativeManagementViewModel?reportId={reportId}&userLoginGuid={_local}"))["initiatives"]!.AsArray().Count);
    }

    [Fact]
    public async Task AdministratorSeesHighlightsAndDashboardDownloadsAndMailsTheSpreadsheet()
    {
        var reportId = _AddReport();
        await _Create(reportId, "Food Pantry", _Complete);
        // Draft starts in 2025, while Food Pantry's _Complete start date is in 2024. These give
        // the dashboard's year range below.
        await _Create(reportId, "Draft", ("startDate", "2025-02-01"));
        // This initiative is marked not reportable next, and the highlights, dashboard and
        // spreadsheet checks expect it to be missing.
        var hidden = await _Create(reportId, "Not reportable");
        (await _Post("InitiativeManagement/SetInitiativeNonReportable", _local, ("initiativeId", hidden), ("reportId", reportId), ("nonReportable", true))).EnsureSuccessStatusCode();
        var admin = _Administrator();
        var client = _factory.ClientFor(admin);

        var highlights = await _Get(client, $"/api/InitiativeHighlights/GetInitiativeHighlightsViewModel?reportId={reportId}&userLoginGuid={admin}");
        // Highlights cover every agency in the shared database, so the rows are narrowed to this
        // test's agency.
        var mine = highlights["initiatives"]!.AsArray().Where(r => (int)r!["agencyId"]! == _agency.AgencyId).ToList();
        Assert.Equal(new[] { "Draft", "Food Pantry" }, mine.Select(r => (string?)r!["initiativeName"]));
        // Draft's list of unanswered questions includes the missing goal.
        Assert.Contains("Enter the goal.", (string?)mine[0]!["questionsWithNoResponse"]);
        Assert.Equal("City", (string?)mine[1]!["community"]);
        // These totals are for this report only. Its reportable initiatives are Food Pantry and
        // Draft, and each total is expected to be 1.
        Assert.Equal(1, (int)highlights["totalEmploymentUltimateIndicators"]!);
        Assert.Equal(1, (int)highlights["totalCommunityPartners"]!);
        Assert.Equal(1, (int)highlights["totalNonePartners"]!);
        var dashboard = await _Get(client, $"/api/InitiativeHighlights/GetInitiativeDashboardViewModel?reportId={reportId}&userLoginGuid={admin}");
        Assert.Equal(2, (int)dashboard["initiativesPerAgency"]!.AsArray().Single(a => (string?)a!["agencyName"] == _agency.AgencyName)!["numInitiatives"]!);
        // The year range runs from Food Pantry's 2024 start to Draft's 2025 start.
        Assert.Equal((2024, 2025), ((int)dashboard["minYear"]!, (int)dashboard["maxYear"]!));
        // Food Pantry is the single initiative with duration 2 that starts in 2024.
        Assert.Equal(1, (int)dashboard["initiativesByDurationAndYear"]!.AsArray().Single(d => (int)d!["durationId"]! == 2 && (int)d["year"]! == 2024)!["numInitiatives"]!);

        var response = await _Post("InitiativeHighlights/DownloadExcelFile", admin, ("reportId", reportId));
        var rows = _ReadSheet(await response.Content.ReadAsByteArrayAsync());
        // Row 0 is the header and is skipped. Column 0 holds the agency name and column 1 the
        // initiative name.
        Assert.Equal(new[] { "Draft", "Food Pantry" }, rows.Skip(1).Where(r => r[0] == _agency.AgencyName).Select(r => r[1]));
        Assert.Equal("Employment", rows.Single(r => r[1] == "Food Pantry")[6]);
        // The administrator's email is read through the login row, so the mail check below can
        // find its message.
        var user = _factory.WithContext(c => c.UserLogins.Where(l => l.UserLoginGuid == admin).Select(l => l.User.Email).Single())!;
        (await client.GetAsync($"/api/InitiativeHighlights/EmailExcelFile?reportId={reportId}&userLoginGuid={admin}")).EnsureSuccessStatusCode();
        // MailsTo comes from MailFactory. Exactly one message must reach this address, and its
        // attachment name starts with InitiativeHighlights-.
        Assert.Contains("name=InitiativeHighlights-", Assert.Single(_factory.MailsTo(user)));

        // The local administrator is refused the highlights with a 500.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _client.GetAsync($"/api/InitiativeHighlights/GetInitiativeHighlightsViewModel?reportId={reportId}&userLoginGuid={_local}")).StatusCode);
    }

    [Fact]
    public async Task SearchByTermIgnoresCaseShowsInitiativesWithoutStatusAndDownloadsThem()
    {
        var reportId = _AddReport();
        await _Create(reportId, "Food Pantry", _Complete);
        await _Create(reportId, "Pantry Draft", ("startDate", "2025-02-01"));
        // Housing does not match "pantry" and must be absent from the results.
        await _Create(reportId, "Housing");
        var other = _factory.AddAgency("Elsewhere");
        _factory.WithContext(c =>
        {
            // An initiative of another agency in the same report, whose name does match "pantry".
            // It must be left out of the local administrator's results.
            var initiative = new M3CommunityLevelInitiative { AgencyId = other.AgencyId, InitiativeName = "Other pantry", StartDate = new DateTime(2025, 1, 1) };
            c.M3CommunityDetails.Add(new M3CommunityDetail { Initiative = initiative, ReportId = reportId, CommunityOtherText = "", DurationNarrative = "", Goal = "", Impact = "", Lesson = "", PartnerNarrative = "", Problem = "" });
            return c.SaveChanges();
        });

        var model = await _Get(_client, $"/api/SearchInitiatives/GetSearchInitiativesViewModel?userLoginGuid={_local}");
        Assert.Contains(model["reports"]!.AsArray(), r => (int)r!["reportId"]! == reportId);
        // Asks for page 1 with 10 results per page, searching for "pantry" in lower case.
        var response = await _Post("SearchInitiatives/GetSearchInitiativesResults", _local, ("reportId", reportId), ("pageNumber", 1), ("numResults", 10), ("nameSearchString", "pantry"));
        var results = JsonNode.Parse(await response.Content.ReadAsStringAsync())!;
        // The match is wrapped in a highlight span that keeps the name's own capitals. Pantry
        // Draft has no status, so its status is empty. The results are sorted so the check doesn't
        // depend on their order.
        Assert.Equal(new[] { "<span class=highlight-text>Pantry</span> Draft:", "Food <span class=highlight-text>Pantry</span>:Active" },
            results["results"]!.AsArray().Select(r => $"{r!["initiativeNameHtml"]}:{r["status"]}").Order());

        // An upper-case search must find the same two initiatives. With showStatus set, column 3
        // of the sheet holds the status.
        response = await _Post("SearchInitiatives/DownloadExcelFile", _local, ("reportId", reportId), ("nameSearchString", "PANTRY"), ("showStatus", true));
        Assert.Equal(new[] { "Food Pantry:Active", "Pantry Draft:" }, _ReadSheet(await response.Content.ReadAsByteArrayAsync()).Skip(1).Select(r => r[1] + ":" + r[3]).Order());
    }
}

/*
 * Tests the agency monitoring endpoints under /api/AgencyMonitoring through CoposFactory: the risk
 * assessment range, per-agency monitoring details with the due reason and status worked out from
 * them, the dashboard, what an agency user may not do, letter paragraphs, and the monitoring
 * letter as a Word document. The constructor seeds a fresh agency, a CSBG report for 2024, and a
 * system administrator made that agency's specialist, with a client bound to the report. Every
 * request goes through _Post, which adds the userLoginGuid field. _Read asserts 200 before
 * deserializing.
 */
using System.IO.Compression;
using System.Net;
using System.Net.Http.Json;
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.AgencyMonitoring;

namespace COPOSWeb.Tests;

public class AgencyMonitoringTests : IClassFixture<CoposFactory>
{
    private readonly CoposFactory _factory;
    private readonly Agency _agency;
    private readonly int _reportId;
    private readonly Guid _adminToken;
    private readonly HttpClient _admin;

    public AgencyMonitoringTests(CoposFactory factory)
    {
        _factory = factory;
        _factory.CreateClient();
        // A fresh suffix per test keeps agency names apart in the shared fixture database.
        _agency = factory.AddAgency("Monitored Agency " + Guid.NewGuid().ToString("N")[..6]);
        _reportId = factory.WithContext(c =>
        {
            var report = new Report { Name = "2024", StartDate = new DateTime(2024, 1, 1), EndDate = new DateTime(2024, 12, 31), WorkTypeId = (int)WorkTypeEnum.CSBG, CurrentQuarter = 1 };
            c.Reports.Add(report);
            c.SaveChanges();
            return report.ReportId;
        });
        var (admin, adminToken) = factory.AddUserWithLogin(_agency.AgencyId, UserTypeEnum.SystemAdministrator, "admin" + Guid.NewGuid().ToString("N")[..6]);
        _adminToken = adminToken;
        // The administrator is the agency's CSBG specialist, so it is among the agencies they monitor.
        factory.WithContext(c => { c.Agencies.Single(a => a.AgencyId == _agency.AgencyId).SpecialistId = admin.UserId; return c.SaveChanges(); });
        // The administrator's client is bound to this test's report.
        _admin = factory.ClientFor(_adminToken, reportId: _reportId);
    }

    private async Task<HttpResponseMessage> _Post(HttpClient client, string action, Guid token, params (string Key, object? Value)[] fields)
    {
        // Null values are dropped, so a field can be left out of the form by passing null.
        // Invariant culture keeps numbers and dates formatted the same on any machine.
        var form = fields.Where(f => f.Value != null).Select(f => new KeyValuePair<string, string>(f.Key, Convert.ToString(f.Value, System.Globalization.CultureInfo.InvariantCulture)!)).ToList();
        // Every form carries the caller's login token as userLoginGuid.
        form.Add(new("userLoginGuid", token.ToString()));
        return await client.PostAsync("/api/AgencyMonitoring/" + action, new FormUrlEncodedContent(form));
    }

    /// <summary>
    /// Fails the test on any status other than 200, then reads the body as T.
    /// </summary>
    private async Task<T> _Read<T>(HttpResponseMessage response)
    {
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return (await response.Content.ReadFromJsonAsync<T>())!;
    }

    /// <summary>
    /// The eight values are taken in order: min, max, then the lower and upper bound of the low,
    /// medium and high bands. For example, (0, 30, 0, 10, 11, 20, 21, 30) is a 0 to 30 scale with
    /// bands 0–10, 11–20 and 21–30.
    /// </summary>
    private Task<HttpResponseMessage> _SaveRange(params int[] v) => _Post(_admin, "SaveRiskAssessmentRange", _adminToken, ("ReportId", _reportId),
        ("MinValue", v[0]), ("MaxValue", v[1]), ("LowRiskLowerThreshold", v[2]), ("LowRiskUpperThreshold", v[3]),
        ("MediumRiskLowerThreshold", v[4]), ("MediumRiskUpperThreshold", v[5]), ("HighRiskLowerThreshold", v[6]), ("HighRiskUpperThreshold", v[7]));

    /// <summary>
    /// Appends this test's AgencyId and ReportId to the given fields and returns the view model the
    /// server rebuilds after the save, with its computed reason, status and due date.
    /// </summary>
    private async Task<AgencyMonitoringViewModel> _SaveDetails(params (string Key, object? Value)[] fields) => await _Read<AgencyMonitoringViewModel>(
        await _Post(_admin, "SaveAgencyMonitoringDetails", _adminToken, fields.Concat(new (string, object?)[] { ("AgencyId", _agency.AgencyId), ("ReportId", _reportId) }).ToArray()));

    [Fact]
    public async Task AdministratorSetsRiskRangeAndDetailsAndSeesThemOnTheDashboard()
    {
        await _Read<RiskAssessmentRangeDTO>(await _SaveRange(0, 30, 0, 10, 11, 20, 21, 30));
        var range = await _Read<RiskAssessmentRangeDTO>(await _Post(_admin, "GetRiskAssessmentRange", _adminToken, ("reportId", _reportId)));
        // The saved medium band and max value read back unchanged, and the range reports the year
        // of this 2024 report.
        Assert.Equal((11, 20, 30, 2024), (range.MediumRiskLowerThreshold, range.MediumRiskUpperThreshold, range.MaxValue, range.ReportYear));

        // A risk of 25 falls in the high band 21–30.
        await _SaveDetails(("RiskAssessed", 25), ("RiskAssessmentDate", "2024-02-01"), ("ScheduledDate", "2024-05-20"));
        // MonitoredAgenciesOnly keeps the agencies whose specialist is the caller. Each test makes
        // its own administrator and agency, so there is one row.
        var dashboard = await _Read<AgencyMonitoringDashboardViewModel>(await _Post(_admin, "GetAgencyMonitoringDashboardViewModel", _adminToken,
            ("ReportId", _reportId), ("SortColumn", "AgencyName"), ("SortDirection", "asc"), ("MonitoredAgenciesOnly", true)));
        var row = Assert.Single(dashboard.AgencyMonitoringViewModels);
        Assert.Equal(_agency.AgencyName, row.AgencyName);
        // The high risk sets the due date to the scheduled date as a full date, not year-only, and
        // the reason to HighRisk with monitoring needed.
        Assert.Equal((25, 30, new DateTime(2024, 5, 20), false), (row.RiskLevel, row.RiskMaxValue, row.DueDate, row.DueDateYearOnly));
        Assert.Equal(((int)AgencyMonitoringReason.HighRisk, (int)AgencyMonitoringStatus.MonitoringNeeded), (row.MonitoringDueReason, row.Status));
        Assert.Equal(new DateTime(2024, 2, 1), row.AgencyMonitoringDetails.RiskAssessmentDate);
    }

    [Fact]
    public async Task RiskRangeWithOverlappingOrOutOfScaleBandsIsRefused()
    {
        // Medium lower bound 10 equals the low upper bound 10, so the bands overlap.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _SaveRange(0, 30, 0, 10, 10, 20, 21, 30)).StatusCode);
        // High band 0–25 covers both other bands.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _SaveRange(0, 30, 21, 30, 11, 20, 0, 25)).StatusCode);
        // High upper bound 31 is past the max of 30.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _SaveRange(0, 30, 0, 10, 11, 20, 21, 31)).StatusCode);
        // Medium band with lower 20 above upper 11.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _SaveRange(0, 30, 0, 10, 20, 11, 21, 30)).StatusCode);
        // The bands are given high-to-low but are disjoint and within 0–30, so their order does
        // not matter and the range is accepted.
        Assert.Equal(HttpStatusCode.OK, (await _SaveRange(0, 30, 21, 30, 11, 20, 0, 10)).StatusCode);
    }

    [Fact]
    public async Task MonitoringDueReasonAndStatusFollowTheRecordedSteps()
    {
        await _SaveRange(0, 30, 0, 10, 11, 20, 21, 30);
        // A low risk of 5 with no earlier monitoring recorded makes a three-yearly on-site visit
        // due, year-only, on the report's end date.
        var model = await _SaveDetails(("RiskAssessed", 5));
        Assert.Equal(((int)AgencyMonitoringReason.ThreeYear, (int)AgencyMonitoringType.OnSite, new DateTime(2024, 12, 31), true),
            (model.MonitoringDueReason, model.MonitoringTypeDue, model.DueDate, model.DueDateYearOnly));

        // An earlier report in which an on-site monitoring was completed, so the next saves have a
        // monitoring history to draw on.
        _ = _factory.WithContext(c =>
        {
            var report = new Report { Name = "2023", StartDate = new DateTime(2023, 1, 1), CurrentQuarter = 1 };
            c.Reports.Add(report);
            c.SaveChanges();
            c.AgencyMonitoringDetails.Add(new AgencyMonitoringDetails { AgencyId = _agency.AgencyId, ReportId = report.ReportId, MonitoringCompletedDate = new DateTime(2023, 3, 1), MonitoringCompletedType = (int)AgencyMonitoringType.OnSite });
            c.SaveChanges();
            return report.ReportId;
        });
        // A risk of 15 lands in the medium band. A desk review is then due, shown by month from
        // the planned date, and the earlier on-site visit shows as the last monitoring type.
        model = await _SaveDetails(("RiskAssessed", 15), ("PlannedMonitoringDate", "2024-09-01"));
        Assert.Equal(((int)AgencyMonitoringReason.MediumRisk, (int)AgencyMonitoringType.Desk, true, "On Site"),
            (model.MonitoringDueReason, model.MonitoringTypeDue, model.DueDateMonthOnly, model.LastMonitoringTypeDisplayName));
        // With an on-site visit in the earlier report, a low risk leaves nothing due, and the
        // status is null.
        Assert.Null((await _SaveDetails(("RiskAssessed", 5))).Status);

        // Recording a completed desk monitoring alone moves the status to RespondToAgency. The
        // saves that follow resend these fields and add one step each.
        var completed = new (string, object?)[] { ("MonitoringCompletedDate", "2024-06-01"), ("MonitoringCompletedType", (int)AgencyMonitoringType.Desk) };
        Assert.Equal((int)AgencyMonitoringStatus.RespondToAgency, (await _SaveDetails(completed)).Status);
        var letterSent = completed.Append(("LetterSentDate", "2024-06-10")).Append(("ActionRequired", (int)AgencyMonitoringActionRequired.CorrectiveActionPlan)).ToArray();
        Assert.Equal((int)AgencyMonitoringStatus.PendingAgencyResponse, (await _SaveDetails(letterSent)).Status);
        // The response is dated before the rejection date, so it answers nothing new and the
        // status stays PendingAgencyResponse.
        Assert.Equal((int)AgencyMonitoringStatus.PendingAgencyResponse, (await _SaveDetails(letterSent.Append(("ResponseDate", "2024-07-01")).Append(("ResponseRejected", true)).Append(("ResponseRejectedDate", "2024-07-05")).ToArray())).Status);
        // A response dated after the rejection calls for the specialist to act on it:
        // AcceptAgencyResponse.
        Assert.Equal((int)AgencyMonitoringStatus.AcceptAgencyResponse, (await _SaveDetails(letterSent.Append(("ResponseDate", "2024-07-20")).Append(("ResponseRejected", true)).Append(("ResponseRejectedDate", "2024-07-05")).ToArray())).Status);
        model = await _SaveDetails(letterSent.Append(("ResponseDate", "2024-07-20")).Append(("ResponseAcceptedDate", "2024-07-25")).ToArray());
        // After acceptance the status is Completed. The last monitoring date is this report's
        // completion date, and the last on-site date comes from the earlier report.
        Assert.Equal(((int)AgencyMonitoringStatus.Completed, new DateTime(2024, 6, 1), new DateTime(2023, 3, 1)), (model.Status, model.LastMonitoringDate, model.LastOnSiteMonitoringDate));
    }

    [Fact]
    public async Task AgencyUserSeesOnlyItsOwnMonitoringAndChangesNothing()
    {
        // A second agency, used only as one the agency user may not read.
        var other = _factory.AddAgency("Other Agency");
        var userToken = _factory.AddUserWithLogin(_agency.AgencyId, UserTypeEnum.User, "user" + Guid.NewGuid().ToString("N")[..6]).Token;
        var user = _factory.ClientFor(userToken);
        var own = await _Read<AgencyMonitoringViewModel>(await _Post(user, "GetAgencyMonitoringViewModel", userToken, ("ReportId", _reportId)));
        // The agency user reads its own agency's view without passing an AgencyId, and is not
        // flagged as a system administrator.
        Assert.Equal((_agency.AgencyName, false), (own.AgencyName, own.LoggedInUserIsSystemAdmin));
        // Asking for another agency's monitoring, or making any change, paragraph or letter, fails
        // with a server error for this user.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(user, "GetAgencyMonitoringViewModel", userToken, ("AgencyId", other.AgencyId), ("ReportId", _reportId))).StatusCode);
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(user, "SaveAgencyMonitoringDetails", userToken, ("AgencyId", _agency.AgencyId), ("ReportId", _reportId), ("RiskAssessed", 1))).StatusCode);
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(user, "InsertMonitoringParagraph", userToken)).StatusCode);
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(user, "SaveAgencyMonitoringLetter", userToken, ("ReportId", _reportId), ("Text", "x"))).StatusCode);
    }

    [Fact]
    public async Task AdministratorInsertsEditsAndDeletesParagraphsListedOnThePublicPage()
    {
        // Two blank paragraphs are inserted. The first is filled in, and the second is deleted, so
        // the returned list holds only the filled one.
        var inserted = await _Read<MonitoringParagraphManagementViewModel>(await _Post(_admin, "InsertMonitoringParagraph", _adminToken));
        var second = await _Read<MonitoringParagraphManagementViewModel>(await _Post(_admin, "InsertMonitoringParagraph", _adminToken));
        await _Read<MonitoringParagraphManagementViewModel>(await _Post(_admin, "SaveMonitoringParagraph", _adminToken,
            ("Id", inserted.InsertedParagraphId), ("Title", "Greeting"), ("Order", (int)MonitoringLetterParagraphOrder.Beginning), ("Text", "<p>Dear Director,</p>"), ("OrderText", "Beginning")));
        var model = await _Read<MonitoringParagraphManagementViewModel>(await _Post(_admin, "DeleteMonitoringParagraph", _adminToken, ("id", second.InsertedParagraphId)));
        var paragraph = Assert.Single(model.MonitoringParagraphs);
        Assert.Equal(("Greeting", "Beginning"), (paragraph.Title, paragraph.OrderText));

        var page = await _admin.GetStringAsync("/Public/MonitoringParagraphsList");
        // The public page lists each paragraph as its order text, a dash and its title, with the
        // paragraph HTML written out as is.
        Assert.Contains("Beginning - Greeting", page);
        Assert.Contains("<p>Dear Director,</p>", page);
    }

    [Fact]
    public async Task AdministratorComposesSavesAndDownloadsTheLetter()
    {
        var letter = await _Read<AgencyMonitoringLetterViewModel>(await _Post(_admin, "GetMonitoringLetterViewModel", _adminToken, ("agencyId", _agency.AgencyId), ("reportId", _reportId)));
        // No letter is saved yet for this agency and report, so the model's letter has no Id.
        Assert.Null(letter.MonitoringLetter.Id);
        letter = await _Read<AgencyMonitoringLetterViewModel>(await _Post(_admin, "SaveAgencyMonitoringLetter", _adminToken,
            ("AgencyId", _agency.AgencyId), ("ReportId", _reportId), ("Text", "<p>Dear Director,</p><p>Your review found no issues &amp; no action.</p>")));
        Assert.NotNull(letter.MonitoringLetter.Id);
        // Saving records the saving administrator's display name and returns a .docx file name
        // ending in the report year.
        Assert.Equal("Test SystemAdministrator", letter.MonitoringLetter.LastSavedBy);
        Assert.EndsWith("Monitoring_Letter_2024.docx", letter.Filename);

        var response = await _Post(_admin, "DownloadAgencyMonitoringLetter", _adminToken, ("agencyId", _agency.AgencyId), ("reportId", _reportId), ("filename", letter.Filename));
        Assert.Equal("application/vnd.openxmlformats-officedocument.wordprocessingml.document", response.Content.Headers.ContentType!.MediaType);
        // A .docx file is a zip archive. The body text sits in word/document.xml, where the "&"
        // from the HTML comes out escaped again as "&amp;".
        using var zip = new ZipArchive(await response.Content.ReadAsStreamAsync());
        string document = new StreamReader(zip.GetEntry("word/document.xml")!.Open()).ReadToEnd();
        Assert.Contains("Dear Director,", document);
        Assert.Contains("Your review found no issues &amp; no action.", document);
    }
}

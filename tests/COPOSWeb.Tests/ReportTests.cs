/*
 * Exercises the report workflow end to end over HTTP against the application hosted by the shared
 * factory. Each test first seeds a one-section quarterly report through the factory's database
 * context with _AddGrid, and sometimes extra answers or initiatives as well. It then creates an
 * agency user whose login token drives an HttpClient, and posts form-encoded requests to API
 * routes. The returned JSON, HTML page or spreadsheet is checked, and the database is sometimes
 * queried directly to confirm what was stored or refused. _Complete gives a valid, saved section,
 * which the submission and printing tests need before they start.
 */
using System.Net;
using System.Reflection;
using System.Text.Json.Nodes;
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using NPOI.XSSF.UserModel;

namespace COPOSWeb.Tests;

/// <summary>
/// xUnit hands every test in this class the same CoposFactory instance, so database rows pile up
/// across tests. Each test therefore seeds its own report and agency and filters its queries by
/// those ids.
/// </summary>
public class ReportTests : IClassFixture<CoposFactory>
{
    private readonly CoposFactory _factory;

    public ReportTests(CoposFactory factory) => _factory = factory;

    /// <summary>
    /// Generated keys of the seeded rows, returned so tests can name the question, section and each
    /// heading column in form posts and database queries.
    /// </summary>
    private record Grid(int ReportId, int PartId, int SectionId, int QuestionId, int TargetId, int EnrolledId, int AchievingId, int PercentId);

    /// <summary>
    /// A report in its first quarter with one FNPI section: a target column, first-quarter
    /// enrolled and achieving columns (achieving may not exceed enrolled) and a percent column
    /// that an auto-complete fills with achieving / enrolled.
    /// </summary>
    private Grid _AddGrid(DateTime? quarter1LockDate = null) => _factory.WithContext(c =>
    {
        // The report is quarterly and in quarter 1. Quarter1LockDate stays null unless a caller
        // passes one; the locked-quarter test passes yesterday's date.
        var report = new Report { Name = "2025 Annual Report", StartDate = new DateTime(2025, 1, 1), EndDate = new DateTime(2025, 12, 31), CurrentQuarter = 1, WorkTypeId = 1, QuarterlyReport = true, Quarter1LockDate = quarter1LockDate };
        var part = new Part { Report = report, Ptext = "Module 4 Outcomes", LinkName = "Module 4", LinkOrder = 1 };
        var section = new Section { Part = part, Sname = "FNPI 1 Employment Indicators", LinkName = "Section A", Sorder = 1, SectionType = (int)SectionTypeEnum.Matrix };
        var question = new Question { Section = section, Qtext = "Youth who obtained a job", Qorder = 1 };
        // Builds a heading (a column) on the section. The quarter argument decides which column
        // group it falls under: the test expects the headings to come back as "Target" and "First
        // Quarter".
        Heading H(string text, QuestionTypeEnum quarter, HeadingTypeEnum? type, AnswerTypeEnum answerType, int order) =>
            new() { Section = section, Htext = text, QuestionType = (int)quarter, HeadingTypeId = (int?)type, AnswerTypeId = (int)answerType, Horder = order };
        var target = H("Target", QuestionTypeEnum.Target, null, AnswerTypeEnum.Integer, 1);
        var enrolled = H("Enrolled", QuestionTypeEnum.First, HeadingTypeEnum.Enrolled, AnswerTypeEnum.Integer, 2);
        var achieving = H("Achieving", QuestionTypeEnum.First, HeadingTypeEnum.Acheiving, AnswerTypeEnum.Integer, 3);
        var percent = H("Percent Achieving", QuestionTypeEnum.First, HeadingTypeEnum.PercentAcheiving, AnswerTypeEnum.Percent, 4);
        // Builds a heading group for validator and auto-complete sides. With Divide over
        // (achieving, enrolled) the group evaluates to achieving / enrolled, so 8 and 10 give 0.8,
        // as AgencyFillsInASection asserts.
        Group Column(ArithmeticOperatorEnum? op, params Heading[] headings) => new() { GroupType = (int)GroupTypeEnum.Headings, ArithmeticOperator = (int?)op, GroupItems2s = headings.Select(h => new GroupItems2 { Heading = h }).ToList() };
        // The rows are linked through navigation properties, so one SaveChanges inserts them
        // together with their foreign keys.
        c.AddRange(report, part, section, question, target, enrolled, achieving, percent);
        // A fatal rule that the achieving column must be less than or equal to the enrolled
        // column. Its message is the text SaveSection reports when the rule fails.
        c.Validators.Add(new Validator { Section = section, Operator = (int)ComparisonOperator.LessThanOrEqualTo, Severity = (int)ValidationErrorSeverityLevel.Fatal, ErrorMessage = "Achieving can't exceed enrolled.", LeftGroupNavigation = Column(null, achieving), RightGroupNavigation = Column(null, enrolled) });
        c.AutoCompletes.Add(new AutoComplete { Section = section, Operator = (int)ComparisonOperator.EqualTo, LeftGroupNavigation = Column(null, percent), RightGroupNavigation = Column(ArithmeticOperatorEnum.Divide, achieving, enrolled) });
        // Keys are only assigned on save, so this must run before the ids are read into the Grid
        // below.
        c.SaveChanges();
        return new Grid(report.ReportId, part.PartId, section.SectionId, question.QuestionId, target.HeadingId, enrolled.HeadingId, achieving.HeadingId, percent.HeadingId);
    });

    /// <summary>
    /// Creates an agency and one user with a login. The user name is the agency name without spaces
    /// followed by the user type, e.g. "Fill Agency" as ExecutiveDirector gives
    /// "FillAgencyExecutiveDirector". It returns a client already bound to that token.
    /// </summary>
    private (int AgencyId, Guid Token, HttpClient Client) _AddUser(string agencyName, UserTypeEnum userType = UserTypeEnum.ExecutiveDirector)
    {
        var agency = _factory.AddAgency(agencyName);
        var (_, token) = _factory.AddUserWithLogin(agency.AgencyId, userType, agencyName.Replace(" ", "") + userType);
        return (agency.AgencyId, token, _factory.ClientFor(token));
    }

    /// <summary>
    /// Form-encodes each pair with the value's ToString and appends the token as userLoginGuid. It
    /// asserts 200 before parsing, so a server failure shows up as a status mismatch and not as a
    /// JSON parse error.
    /// </summary>
    private static async Task<JsonNode> _Post(HttpClient client, string route, Guid token, params (string Key, object Value)[] form)
    {
        var content = new FormUrlEncodedContent(form.Select(f => new KeyValuePair<string, string>(f.Key, f.Value.ToString()!)).Append(new("userLoginGuid", token.ToString())));
        var response = await client.PostAsync("/api/" + route, content);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return JsonNode.Parse(await response.Content.ReadAsStringAsync())!;
    }

    /// <summary>
    /// Bracketed keys such as saveSectionAnswer[questionId] bind to the action's parameter object
    /// under ASP.NET Core form binding. The result is the section view model as it stands after the
    /// save.
    /// </summary>
    private static Task<JsonNode> _SaveAnswer(HttpClient client, Guid token, Grid grid, int headingId, string answer) =>
        _Post(client, "ReportSection/SaveSectionAnswer", token, ("saveSectionAnswer[questionId]", grid.QuestionId), ("saveSectionAnswer[headingId]", headingId), ("saveSectionAnswer[answer]", answer));

    /// <summary>
    /// Enrolled 10 and achieving 8 pass the achieving-not-above-enrolled rule and auto-complete the
    /// percent to 0.8. SaveSection must then report the section valid, which later submission and
    /// printing steps rely on.
    /// </summary>
    private static async Task _Complete(HttpClient client, Guid token, Grid grid)
    {
        await _SaveAnswer(client, token, grid, grid.EnrolledId, "10");
        await _SaveAnswer(client, token, grid, grid.AchievingId, "8");
        Assert.True((bool)(await _Post(client, "ReportSection/SaveSection", token, ("saveSectionDTO[sectionId]", grid.SectionId)))["sectionIsValid"]!);
    }

    /// <summary>
    /// Looks in the first question's cells for the input of one heading. Single throws if that
    /// heading has no input or more than one.
    /// </summary>
    private static JsonNode _Input(JsonNode section, int headingId) =>
        section["questions"]![0]!["cells"]!.AsArray().SelectMany(c => c!["inputs"]!.AsArray()).Single(i => (int)i!["headingId"]! == headingId)!;

    [Fact]
    public async Task AgencyFillsInASection()
    {
        var grid = _AddGrid();
        var (agencyId, token, client) = _AddUser("Fill Agency");

        // Loading the view model first confirms the seeded section, its column headings and that
        // the enrolled input is editable before any answer exists.
        var section = await _Post(client, "ReportSection/GetReportSectionViewModel", token, ("reportSectionParams[sectionId]", grid.SectionId));
        Assert.Equal("FNPI 1 Employment Indicators", (string)section["sectionName"]!);
        Assert.Equal(["Target", "First Quarter"], section["reportSectionHeadings"]!.AsArray().Select(h => (string)h!));
        Assert.False((bool)_Input(section, grid.EnrolledId)["isReadonly"]!);

        await _SaveAnswer(client, token, grid, grid.EnrolledId, "10");
        // 12 achieving against 10 enrolled breaks the fatal rule, so the saved input is flagged
        // and the section turns invalid at once, before any SaveSection.
        section = await _SaveAnswer(client, token, grid, grid.AchievingId, "12");
        Assert.True((bool)_Input(section, grid.AchievingId)["hasFatalValidationError"]!);
        Assert.False((bool)section["sectionIsValid"]!);

        // Text in an integer column is refused with a message, and the query below shows the
        // stored value is still the earlier 12.
        section = await _SaveAnswer(client, token, grid, grid.AchievingId, "a dozen");
        Assert.Contains("whole number", (string)section["messages"]![0]!);
        Assert.Equal(12, _factory.WithContext(c => c.Answers.Single(a => a.AgencyId == agencyId && a.HeadingId == grid.AchievingId).TypeInt));

        section = await _Post(client, "ReportSection/SaveQuestionNote", token, ("saveQuestionNoteDTO[questionId]", grid.QuestionId), ("saveQuestionNoteDTO[note]", "Counted at intake."));
        Assert.Equal("Counted at intake.", (string)section["questions"]![0]!["note"]!);

        // Saving the whole section still fails while 12 exceeds 10, and lists the validator's
        // message among its errors.
        var saved = await _Post(client, "ReportSection/SaveSection", token, ("saveSectionDTO[sectionId]", grid.SectionId));
        Assert.False((bool)saved["sectionIsValid"]!);
        Assert.Contains("Achieving can't exceed enrolled.", saved["validationErrors"]!.AsArray().Select(e => (string)e!));

        // Bringing achieving down to 8 reruns the auto-complete: 8 / 10 = 0.8 fills the percent
        // input. The following SaveSection then passes and stores 0.8 as a decimal answer.
        section = await _SaveAnswer(client, token, grid, grid.AchievingId, "8");
        Assert.Equal("0.8", (string)_Input(section, grid.PercentId)["rawAnswer"]!);
        saved = await _Post(client, "ReportSection/SaveSection", token, ("saveSectionDTO[sectionId]", grid.SectionId));
        Assert.True((bool)saved["sectionIsValid"]!);
        Assert.Equal(0.8m, _factory.WithContext(c => c.Answers.Single(a => a.AgencyId == agencyId && a.HeadingId == grid.PercentId).TypeDec));
    }

    [Fact]
    public async Task AgencySubmitsTheQuarterAndAdministratorSeesIt()
    {
        var grid = _AddGrid();
        var (agencyId, token, client) = _AddUser("Submit Agency");
        await _Complete(client, token, grid);

        // The submission view model is read by GET with the token in the query string instead of
        // the form.
        var submission = JsonNode.Parse(await client.GetStringAsync($"/api/Reports/GetReportSubmissionViewModel?reportId={grid.ReportId}&userLoginGuid={token}"))!;
        Assert.True((bool)submission["submissionButtonEnabled"]!);
        // With the section complete, the executive director's submit succeeds and the button text
        // names the quarter.
        submission = await _Post(client, "Reports/SubmitReport", token, ("reportId", grid.ReportId));
        Assert.True((bool)submission["reportSubmitted"]!);
        Assert.Equal("First Quarter Submitted", (string)submission["submissionButtonText"]!);

        var status = JsonNode.Parse(await client.GetStringAsync($"/api/Reports/GetReportStatusViewModel?reportId={grid.ReportId}&userLoginGuid={token}"))!;
        Assert.Equal("Complete", (string)status["groups"]![0]!["items"]![0]!["statusText"]!);

        // A system administrator from a separate agency. Their client is also given the report id
        // before the status page is requested.
        var (_, adminToken, _) = _AddUser("Submit State Office", UserTypeEnum.SystemAdministrator);
        var page = await _factory.ClientFor(adminToken, reportId: grid.ReportId).GetStringAsync("/Admin/AdminReportStatus");
        // The admin status page must list the submitting agency, today's date in MM/dd/yyyy form
        // and the submitting user's name.
        Assert.Contains("Submit Agency</td>", page);
        Assert.Contains(DateTime.Now.ToString("MM/dd/yyyy"), page);
        Assert.Contains("Test ExecutiveDirector", page);
    }

    [Fact]
    public async Task SubmissionWaitsForCompletedSectionsAndTheDirector()
    {
        var grid = _AddGrid();
        var (agencyId, token, client) = _AddUser("Waiting Agency");
        // Before any section is complete the submit is refused, and the tooltip explains why.
        var submission = await _Post(client, "Reports/SubmitReport", token, ("reportId", grid.ReportId));
        Assert.False((bool)submission["reportSubmitted"]!);
        Assert.Equal("Complete every section before submitting.", (string)submission["submissionButtonTooltip"]!);

        await _Complete(client, token, grid);
        // A local administrator of the same agency, with the section now complete, is still
        // refused; the tooltip points to the executive director.
        var (_, adminToken) = _factory.AddUserWithLogin(agencyId, UserTypeEnum.LocalAdministrator, "waitingadmin");
        submission = await _Post(_factory.ClientFor(adminToken), "Reports/SubmitReport", adminToken, ("reportId", grid.ReportId));
        Assert.False((bool)submission["reportSubmitted"]!);
        Assert.Contains("executive director", (string)submission["submissionButtonTooltip"]!);

        // A change after completion opens the section again until it is saved anew.
        await _SaveAnswer(client, token, grid, grid.AchievingId, "9");
        // After the changed answer the section's status drops back to "In Progress", and no
        // first-quarter submission row exists for the agency.
        var status = JsonNode.Parse(await client.GetStringAsync($"/api/Reports/GetReportStatusViewModel?reportId={grid.ReportId}&userLoginGuid={token}"))!;
        Assert.Equal("In Progress", (string)status["groups"]![0]!["items"]![0]!["statusText"]!);
        Assert.False(_factory.WithContext(c => c.Quarter1Submitteds.Any(s => s.AgencyId == agencyId)));
    }

    [Fact]
    public async Task ClosedColumnsLockedQuartersAndReadOnlyUsersRefuseAnswers()
    {
        var grid = _AddGrid();
        var (agencyId, token, client) = _AddUser("Closed Agency");
        // The target column is not a current-quarter column, so even the agency's executive
        // director gets the refusal message.
        var section = await _SaveAnswer(client, token, grid, grid.TargetId, "5");
        Assert.Equal("This answer can't be changed.", (string)section["messages"]![0]!);

        // A plain user with read but not write permission on the part. Answers they post come back
        // marked read-only and refused.
        var (reader, readerToken) = _factory.AddUserWithLogin(agencyId, UserTypeEnum.User, "closedreader");
        _factory.WithContext(c =>
        {
            c.UserPermissions.Add(new UserPermission { PartId = grid.PartId, UserId = reader.UserId, ReadAccess = true, WriteAccess = false });
            return c.SaveChanges();
        });
        section = await _SaveAnswer(_factory.ClientFor(readerToken), readerToken, grid, grid.EnrolledId, "5");
        Assert.True((bool)section["readonly"]!);
        Assert.Equal("This answer can't be changed.", (string)section["messages"]![0]!);

        // A second report whose first quarter locked yesterday. Its section loads read-only and
        // submission is not offered.
        var locked = _AddGrid(quarter1LockDate: DateTime.Now.AddDays(-1));
        section = await _Post(client, "ReportSection/GetReportSectionViewModel", token, ("reportSectionParams[sectionId]", locked.SectionId));
        Assert.True((bool)section["readonly"]!);
        var submission = JsonNode.Parse(await client.GetStringAsync($"/api/Reports/GetReportSubmissionViewModel?reportId={locked.ReportId}&userLoginGuid={token}"))!;
        Assert.False((bool)submission["submissionAvailable"]!);
        // All three refused saves belong to the same agency, so this one check shows that none of
        // them stored an answer.
        Assert.False(_factory.WithContext(c => c.Answers.Any(a => a.AgencyId == agencyId)));
    }

    /// <summary>
    /// An expenditure row named like the Employment domain, besides the grid's FNPI section.
    /// </summary>
    private Grid _AddIntegrityData(int agencyId)
    {
        // Builds on a fresh grid and adds a second matrix section under the same, already saved
        // part, linked by PartId.
        var grid = _AddGrid();
        _factory.WithContext(c =>
        {
            var section = new Section { PartId = grid.PartId, Sname = "Expenditures by Domain", Sorder = 2, SectionType = (int)SectionTypeEnum.Matrix };
            var question = new Question { Section = section, Qtext = "Employment", Qorder = 1 };
            // A heading with QuestionType None, outside any quarter column, holds the expenditure
            // amount.
            var funds = new Heading { Section = section, Htext = "CSBG Funds", QuestionType = (int)QuestionTypeEnum.None, AnswerTypeId = (int)AnswerTypeEnum.Integer, Horder = 1 };
            c.AddRange(section, question, funds);
            // Saving here assigns the question and heading keys that the answer rows below need.
            c.SaveChanges();
            // 5000 in funds on the "Employment" row, plus 10 enrolled and 8 achieving on the FNPI
            // question. These are the figures the integrity and data wheel tests expect to see
            // again.
            c.Answers.AddRange(
                new Answer { AgencyId = agencyId, ReportId = grid.ReportId, QuestionId = question.QuestionId, HeadingId = funds.HeadingId, TypeInt = 5000 },
                new Answer { AgencyId = agencyId, ReportId = grid.ReportId, QuestionId = grid.QuestionId, HeadingId = grid.EnrolledId, TypeInt = 10 },
                new Answer { AgencyId = agencyId, ReportId = grid.ReportId, QuestionId = grid.QuestionId, HeadingId = grid.AchievingId, TypeInt = 8 });
            return c.SaveChanges();
        });
        return grid;
    }

    [Fact]
    public async Task AgencyReadsTheStatusReportAndNotesADomain()
    {
        var (agencyId, token, client) = _AddUser("Integrity Agency");
        var grid = _AddIntegrityData(agencyId);
        // The Employment domain brings together the three seeded answers: amount 5000 from the
        // expenditure row, people 10 from enrolled and outcomes 8 from achieving.
        var integrity = await _Post(client, "Reports/GetReportIntegrityViewModel", token, ("getReportIntegrity[reportId]", grid.ReportId));
        var employment = integrity["domains"]!.AsArray().Single(d => (string)d!["name"]! == "Employment")!;
        Assert.Equal(5000, (int)employment["amount"]!);
        Assert.Equal(10, (int)employment["peopleTotal"]!);
        Assert.Equal(8, (int)employment["outcomesTotal"]!);
        Assert.Equal((int)ReportIntegrityStatus.Ok, (int)employment["outcomesStatus"]!);
        // With no services data seeded, the test expects services to need an update while outcomes
        // are fine. Housing, with nothing seeded, is not applicable.
        Assert.Equal((int)ReportIntegrityStatus.UpdateRequired, (int)employment["servicesStatus"]!);
        Assert.Equal((int)ReportIntegrityStatus.NotApplicable, (int)integrity["domains"]!.AsArray().Single(d => (string)d!["name"]! == "Housing")!["peopleStatus"]!);
        Assert.Equal(5000, (int)integrity["expenditureReport"]!["spent"]!);

        // This route returns a bare JSON boolean, so the node itself is cast.
        Assert.True((bool)await _Post(client, "Reports/UpdateStatusReportNote", token, ("updateStatusReportNote[reportId]", grid.ReportId), ("updateStatusReportNote[domain]", "Employment"), ("updateStatusReportNote[note]", "Services are reported next quarter.")));
        // Reloading the integrity view shows the note stored on the Employment domain.
        integrity = await _Post(client, "Reports/GetReportIntegrityViewModel", token, ("getReportIntegrity[reportId]", grid.ReportId));
        Assert.Equal("Services are reported next quarter.", (string)integrity["domains"]!.AsArray().Single(d => (string)d!["name"]! == "Employment")!["note"]!);
    }

    [Fact]
    public async Task AdministratorDownloadsTheAgencyDataWheel()
    {
        var (agencyId, _, _) = _AddUser("Wheel Agency");
        var grid = _AddIntegrityData(agencyId);
        var (_, adminToken, adminClient) = _AddUser("Wheel State Office", UserTypeEnum.SystemAdministrator);
        var response = await adminClient.PostAsync("/api/AgencyDataWheel/DownloadAgencyDataWheelExcelFile",
            new FormUrlEncodedContent(new Dictionary<string, string> { ["reportId"] = grid.ReportId.ToString(), ["userLoginGuid"] = adminToken.ToString() }));
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        // The response body is an xlsx workbook read with NPOI; the data sits on its first sheet.
        var sheet = new XSSFWorkbook(await response.Content.ReadAsStreamAsync()).GetSheetAt(0);
        // The header row's texts are kept in order so each column index is looked up by name, not
        // position.
        var header = sheet.GetRow(0).Cells.Select(c => c.StringCellValue).ToList();
        // NPOI's LastRowNum is the zero-based index of the last row, so Range(1, LastRowNum)
        // covers every row after the header. The test expects exactly one row for the agency.
        var row = Enumerable.Range(1, sheet.LastRowNum).Select(sheet.GetRow).Single(r => r.GetCell(0).StringCellValue == "Wheel Agency");
        Assert.Equal(5000, row.GetCell(header.IndexOf("Employment CSBG Expenditure")).NumericCellValue);
        Assert.Equal(8, row.GetCell(header.IndexOf("Employment Outcomes")).NumericCellValue);
        // The administrator's own agency has no report data and the test expects it to be left out
        // of the sheet.
        Assert.DoesNotContain(Enumerable.Range(1, sheet.LastRowNum), r => sheet.GetRow(r).GetCell(0).StringCellValue == "Wheel State Office");

        // An executive director of another agency, not an administrator, is refused the download
        // with a 500 status.
        var (_, userToken, userClient) = _AddUser("Wheel Other Agency");
        response = await userClient.PostAsync("/api/AgencyDataWheel/DownloadAgencyDataWheelExcelFile",
            new FormUrlEncodedContent(new Dictionary<string, string> { ["reportId"] = grid.ReportId.ToString(), ["userLoginGuid"] = userToken.ToString() }));
        Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
    }

    [Fact]
    public async Task ReportsListLeadsToThePrintedReport()
    {
        var grid = _AddGrid();
        var (agencyId, token, client) = _AddUser("Print Agency");
        await _Complete(client, token, grid);

        // This GET carries no token query parameter; the client was created with the token.
        var downloads = JsonNode.Parse(await client.GetStringAsync($"/api/DownloadReports/GetDownloadReportsViewModel?reportId={grid.ReportId}"))!;
        // Exactly one menu item is marked as the full report, and its URL carries the report and
        // the agency.
        var full = downloads["menus"]![0]!["menuItems"]!.AsArray().Single(i => (bool)i!["fullReport"]!)!;
        Assert.Equal($"/Auth/PrintReport?reportId={grid.ReportId}&agencyId={agencyId}", (string)full["url"]!);

        var page = await client.GetStringAsync((string)full["url"]!);
        Assert.Contains("FNPI 1 Employment Indicators", page);
        Assert.Contains("Youth who obtained a job", page);
        Assert.Contains("Achieving: 8", page);
        // The blank variant prints the same layout with the answer left empty.
        Assert.Contains("Achieving: </div>", await client.GetStringAsync((string)full["url"]! + "&blank=true"));

        // A started work plan adds its menu: full, CAP and goals, budget.
        Assert.DoesNotContain(downloads["menus"]!.AsArray(), m => ((string)m!["name"]!).EndsWith("Work Plan"));
        // Add returns the tracked entry, whose Context saves the new row and yields the count
        // WithContext needs as a result.
        _factory.WithContext(c => c.WorkPlanSubmissions.Add(new WorkPlanSubmission { AgencyId = agencyId, ReportId = grid.ReportId, Status = (int)WorkPlanStatus.InProgress }).Context.SaveChanges());
        downloads = JsonNode.Parse(await client.GetStringAsync($"/api/DownloadReports/GetDownloadReportsViewModel?reportId={grid.ReportId}"))!;
        var workPlan = downloads["menus"]!.AsArray().Single(m => (string)m!["name"]! == "2025 Annual Report Work Plan")!["menuItems"]!.AsArray();
        // Each work plan item is the full report URL plus one flag, so stripping that prefix
        // leaves only the flags in menu order.
        Assert.Equal(["&fullWorkPlan=true", "&workPlanCapAndGoals=true", "&workPlanBudget=true"], workPlan.Select(i => ((string)i!["url"]!).Replace((string)full["url"]!, "")));
        // The third item, the budget, renders a page titled as the work plan budget.
        Assert.Contains("Work Plan Budget</title>", await client.GetStringAsync((string)workPlan[2]!["url"]!));
    }

    /// <summary>
    /// The initiative and indicator are saved first because the linking row below needs both
    /// generated keys. It ties them to the agency and report.
    /// </summary>
    private (int InitiativeId, int IndicatorId) _AddInitiative(int agencyId, int reportId) => _factory.WithContext(c =>
    {
        var initiative = new M3CommunityLevelInitiative { InitiativeName = "Youth Jobs", AgencyId = agencyId, StartDate = new DateTime(2024, 3, 1), Disposed = 0 };
        var indicator = new M3InitiativeIndicator { IndicatorText = "Jobs created", ShortText = "Jobs", Rate = 0, StrategyType = (int)InitiativeIndicatorType.Employment };
        c.AddRange(initiative, indicator);
        c.SaveChanges();
        c.M3CommunityIndicators.Add(new M3CommunityIndicator { InitiativeId = initiative.Id, AgencyId = agencyId, ReportId = reportId, IndicatorId = indicator.IndicatorId, HasReport = 1, OtherText = "" });
        c.SaveChanges();
        return (initiative.Id, indicator.IndicatorId);
    });

    // A blank print leaves out the question notes and the initiative's answers and notes; a printed
    // initiative is titled by its name.
    [Fact]
    public async Task BlankPrintLeavesOutNotesAndInitiativeAnswers()
    {
        var grid = _AddGrid();
        var (agencyId, token, client) = _AddUser("Blank Agency");
        await _Post(client, "ReportSection/SaveQuestionNote", token, ("saveQuestionNoteDTO[questionId]", grid.QuestionId), ("saveQuestionNoteDTO[note]", "Counted at intake."));
        var (initiativeId, indicatorId) = _AddInitiative(agencyId, grid.ReportId);
        // Stores a target of 4321, an actual result and a note for the indicator, so the blank
        // print can be checked for their absence.
        await _Post(client, "ReportSection/SaveInitiativeAnswers", token, ("initiativeId", initiativeId), ("reportId", grid.ReportId), ("indicator[indicatorId]", indicatorId),
            ("indicator[shortText]", "Jobs"), ("indicator[targetAnswer]", "4321"), ("indicator[actualResultAnswer]", "4000"), ("indicator[note]", "Two employers closed."));

        // The normal section print shows the question note; the blank print with the same section
        // id leaves it out.
        Assert.Contains("Counted at intake.", await client.GetStringAsync($"/Auth/PrintReport?sectionId={grid.SectionId}"));
        Assert.DoesNotContain("Counted at intake.", await client.GetStringAsync($"/Auth/PrintReport?sectionId={grid.SectionId}&blank=true"));
        var initiative = await client.GetStringAsync($"/Auth/PrintReport?initiativeId={initiativeId}&reportId={grid.ReportId}&blank=true");
        Assert.Contains("Youth Jobs.pdf</title>", initiative);
        Assert.DoesNotContain("4321", initiative);
        Assert.DoesNotContain("Two employers closed.", initiative);
    }

    [Fact]
    public async Task InitiativeAnswersDeriveTheirAccuracyAndAskForANote()
    {
        var grid = _AddGrid();
        var (agencyId, token, client) = _AddUser("Initiative Agency");
        var (initiativeId, indicatorId) = _AddInitiative(agencyId, grid.ReportId);
        (string, object)[] Answers(string note) => [("initiativeId", initiativeId), ("reportId", grid.ReportId), ("indicator[indicatorId]", indicatorId), ("indicator[shortText]", "Jobs"), ("indicator[targetAnswer]", "40"), ("indicator[actualResultAnswer]", "20"), ("indicator[note]", note)];

        var section = await _Post(client, "ReportSection/SaveInitiativeAnswers", token, Answers(""));
        var indicator = section["initiativeReport"]!["indicators"]![0]!;
        // Accuracy is derived from the answers: 20 / 40 × 100 = 50. It comes back as a string and
        // is parsed with the invariant culture so the decimal point reads the same on any machine.
        Assert.Equal(50m, decimal.Parse((string)indicator["performanceTargetAccuracyAnswer"]!, System.Globalization.CultureInfo.InvariantCulture));
        // With an empty note the indicator is flagged as missing one, and saving the initiative
        // report is refused as invalid.
        Assert.True((bool)indicator["missingNote"]!);
        Assert.False((bool)(await _Post(client, "ReportSection/SaveInitiativeReport", token, ("initiativeId", initiativeId), ("reportId", grid.ReportId)))["sectionIsValid"]!);

        // Resaving the same figures with a note clears the flag, and the initiative report then
        // saves as valid.
        await _Post(client, "ReportSection/SaveInitiativeAnswers", token, Answers("Half the employers closed."));
        Assert.True((bool)(await _Post(client, "ReportSection/SaveInitiativeReport", token, ("initiativeId", initiativeId), ("reportId", grid.ReportId)))["sectionIsValid"]!);
    }
}

/*
 * Integration tests that seed data through the factory's WithContext callback, call the app's HTTP
 * endpoints, and check the results. They cover the XML, SmartForms and CARES exports, the
 * transaction log, the log files, compliance statuses and the admin pages. Most tests build a
 * report with _AddReport, sign in through _AdministratorClient, send form posts built by _Form,
 * and unpack zip responses with _ReadZip. xUnit shares one factory among all tests in the class,
 * so seeded names and usernames are made distinct per test, and assertions only look at the rows
 * each test created.
 */
using System.IO.Compression;
using System.Net;
using System.Net.Http.Json;
using System.Reflection;
using System.Text.Json;
using System.Xml.Linq;
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.Service.ViewLogsService;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace COPOSWeb.Tests;

/// <summary>
/// xUnit builds one CoposFactory for the whole class and hands it to every test instance it
/// constructs.
/// </summary>
public class ExportsTests : IClassFixture<CoposFactory>
{
    private readonly CoposFactory _factory;

    public ExportsTests(CoposFactory factory)
    {
        _factory = factory;
        // The returned client is discarded; the call is made only for its effect on the factory
        // before a test seeds data.
        _factory.CreateClient();
    }

    /// <summary>
    /// A report with one section (question tagged "FNPI1", headings Target and Actual, comments
    /// tag "FNPI1Comments"); a CSBG agency reporting in it (the one given, or a new one beside a
    /// WAP agency that doesn't report in it) with answers 10 and 7 times the factor, and a note.
    /// </summary>
    private (Report Report, Agency Agency, Question Question) _AddReport(string name, DateTime endDate, int? previousReportId = null, int factor = 1, Agency? agency = null) => _factory.WithContext(context =>
    {
        // The report is saved on its own first so its generated ReportId exists for the Part and
        // for the new agency's FirstReportId.
        var report = new Report { Name = name, EndDate = endDate, WorkTypeId = (int)WorkTypeEnum.CSBG, PreviousReportId = previousReportId };
        context.Reports.Add(report);
        context.SaveChanges();
        // The Part is attached through the navigation property, so it is inserted with the
        // section, question and headings by the next SaveChanges.
        var section = new Section { Sname = "Section 1", Sorder = 1, CommentsXmltagName = "FNPI1Comments", Part = new Part { ReportId = report.ReportId, Ptext = "Part 1", LinkName = "Part 1", LinkOrder = 1 } };
        var question = new Question { Qtext = name + " question", Qorder = 1, XmltagName = "FNPI1", Section = section };
        var target = new Heading { Htext = "Target", Horder = 1, Section = section };
        var actual = new Heading { Htext = "Actual", Horder = 2, Section = section };
        context.AddRange(question, target, actual);
        // A given agency is reused as is, which lets a second report's answers belong to the same
        // agency as the first.
        if (agency == null)
        {
            // The UEI and DUNS embed the report name, so export file names built from them differ
            // between tests.
            agency = new Agency { AgencyName = name + " Agency", ShortText = "A", WAPShortText = "A", Uei = "UEI" + name, Duns = "DUNS" + name, FirstReportId = report.ReportId };
            agency.AgencyWorkTypes.Add(new AgencyWorkType { WorkTypeId = (int)WorkTypeEnum.CSBG });
            // This agency has no answers and works in WAP only, so exports of this CSBG report are
            // expected to leave it out.
            var wapAgency = new Agency { AgencyName = name + " WAP Agency", ShortText = "W", WAPShortText = "W", FirstReportId = report.ReportId };
            wapAgency.AgencyWorkTypes.Add(new AgencyWorkType { WorkTypeId = (int)WorkTypeEnum.WAP });
            context.AddRange(agency, wapAgency);
        }
        // This save assigns AgencyId and QuestionId, which the answers and the note below read as
        // plain ids.
        context.SaveChanges();
        // The factor scales both answers, e.g. factor 3 gives Target 30 and Actual 21, the CARES
        // values the comparison test expects.
        context.Answers.AddRange(
            new Answer { AgencyId = agency.AgencyId, Question = question, Heading = target, ReportId = report.ReportId, TypeInt = 10 * factor },
            new Answer { AgencyId = agency.AgencyId, Question = question, Heading = actual, ReportId = report.ReportId, TypeInt = 7 * factor });
        context.QuestionNotes.Add(new QuestionNote { AgencyId = agency.AgencyId, QuestionId = question.QuestionId, Note = "Fewer than planned" });
        context.SaveChanges();
        return (report, agency, question);
    });

    /// <summary>
    /// Each call adds a fresh "State Office" agency and a system administrator; the username takes
    /// the first 6 of the 32 hex digits of a new Guid so that repeated calls don't collide.
    /// </summary>
    private HttpClient _AdministratorClient(out Guid token)
    {
        var agency = _factory.AddAgency("State Office");
        token = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.SystemAdministrator, "admin" + Guid.NewGuid().ToString("N")[..6]).Token;
        return _factory.ClientFor(token);
    }

    /// <summary>
    /// Unzips a response body into a map from each entry's full name to its text, so tests can pick
    /// a file by the name the export gives it.
    /// </summary>
    private static Dictionary<string, string> _ReadZip(byte[] bytes)
    {
        using var zip = new ZipArchive(new MemoryStream(bytes));
        return zip.Entries.ToDictionary(e => e.FullName, e => new StreamReader(e.Open()).ReadToEnd());
    }

    /// <summary>
    /// Each value is sent through ToString, so a bool goes as "True"/"False", a Guid in its default
    /// hyphenated form, and an empty string as an empty field.
    /// </summary>
    private static FormUrlEncodedContent _Form(params (string Key, object Value)[] values) =>
        new(values.Select(v => new KeyValuePair<string, string>(v.Key, v.Value.ToString()!)));

    [Fact]
    public async Task AdministratorDownloadsTheXmlExportOfTheReportingAgencies()
    {
        // The end date is after April 2022, so the export is expected to name the agency's file by
        // UEI.
        var (report, agency, _) = _AddReport("FY2024", new DateTime(2024, 9, 30));
        var client = _AdministratorClient(out Guid token);

        var response = await client.PostAsync("/api/Reports/DownloadXmlExportZipFile", _Form(("reportId", report.ReportId), ("exportName", "CSBG"), ("includeNotes", true), ("userLoginGuid", token)));

        var files = _ReadZip(await response.Content.ReadAsByteArrayAsync());
        var xml = XElement.Parse(files["CSBG_" + agency.Uei + ".xml"]).Element("Agency")!;
        Assert.Equal(agency.AgencyName, (string?)xml.Element("AgencyName"));
        Assert.Equal(agency.Uei, (string?)xml.Element("UEI"));
        // Heading order follows Horder, so Target (10) comes before Actual (7), each value taken
        // from the answer's TypeInt.
        Assert.Equal(new[] { "Target:10", "Actual:7" }, xml.Elements("FNPI1").Select(e => e.Attribute("heading")!.Value + ":" + e.Value));
        Assert.Equal("Fewer than planned", (string?)xml.Element("FNPI1Comments"));
        // No entry in the archive mentions the WAP-only agency.
        Assert.DoesNotContain(files.Values, f => f.Contains("WAP Agency"));
    }

    [Fact]
    public async Task XmlExportNamesAgenciesByDunsBeforeApril2022ReadsOverridesSkipsDisabledCellsAndCarriesInitiatives()
    {
        // A 2021 end date falls before April 2022, so this file is expected under the DUNS instead
        // of the UEI.
        var (report, agency, question) = _AddReport("FY2021", new DateTime(2021, 9, 30));
        _factory.WithContext(context =>
        {
            // Ordering by AnswerId gives the Target answer first and the Actual answer second,
            // matching the order _AddReport inserted them.
            var answers = context.Answers.Where(a => a.ReportId == report.ReportId).OrderBy(a => a.AnswerId).ToList();
            // With the active override added below, the export is expected to read 12 from
            // OverrideTypeInt in place of the stored 10.
            answers[0].OverrideTypeInt = 12;
            context.Overrides.Add(new Override { AgencyId = agency.AgencyId, ReportId = report.ReportId, Status = (int)OverrideStatus.Active, Justification = "", MelbenexResponse = "", SendBackJustification = "" });
            // Disabling the Actual cell drops that answer from the export, leaving only the Target
            // element.
            context.DisabledCells.Add(new DisabledCell { QuestionId = question.QuestionId, HeadingId = answers[1].HeadingId });
            var initiative = new M3CommunityLevelInitiative { InitiativeName = "Jobs", AgencyId = agency.AgencyId };
            var indicator = new M3InitiativeIndicator { IndicatorText = "Jobs gained", ShortText = "Jobs", StrategyType = 1 };
            context.AddRange(initiative, indicator);
            context.SaveChanges();
            // The indicator export row supplies the tag names: the check element is Ind1Check, and
            // the name and target elements are built from the Ind1 prefix.
            context.AddRange(new M3InitiativeIndicatorExport { IndicatorId = indicator.IndicatorId, ReportId = report.ReportId, XmltagName = "Ind1", CheckTagName = "Ind1Check" },
                new M3CommunityIndicator { InitiativeId = initiative.Id, AgencyId = agency.AgencyId, ReportId = report.ReportId, IndicatorId = indicator.IndicatorId, OtherText = "" },
                new M3CommunityIndicatorAnswer { InitiativeId = initiative.Id, AgencyId = agency.AgencyId, ReportId = report.ReportId, IndicatorId = indicator.IndicatorId, AnswerTypeId = (int)InitiativeAnswerType.Target, Answer = "25" });
            return context.SaveChanges();
        });
        var client = _AdministratorClient(out Guid token);

        // includeNotes is false, so the agency's note must not become an FNPI1Comments element.
        var response = await client.PostAsync("/api/Reports/DownloadXmlExportZipFile", _Form(("reportId", report.ReportId), ("exportName", "CSBG"), ("includeNotes", false), ("userLoginGuid", token)));

        var xml = XElement.Parse(_ReadZip(await response.Content.ReadAsByteArrayAsync())["CSBG_" + agency.Duns + ".xml"]).Element("Agency")!;
        Assert.Equal(agency.Duns, (string?)xml.Element("DUNS"));
        Assert.Null(xml.Element("FNPI1Comments"));
        Assert.Equal(new[] { "Target:12" }, xml.Elements("FNPI1").Select(e => e.Attribute("heading")!.Value + ":" + e.Value));
        var initiativeXml = xml.Element("Initiative")!;
        // The indicator chosen for the initiative shows as "1" in its check tag, its text as the
        // name, and the Target answer "25" as the target.
        Assert.Equal("1", (string?)initiativeXml.Element("Ind1Check"));
        Assert.Equal("Jobs gained", (string?)initiativeXml.Element("Ind1Name"));
        Assert.Equal("25", (string?)initiativeXml.Element("Ind1Target"));
    }

    [Fact]
    public async Task ExportsRefuseUsersWhoAreNotSystemAdministrators()
    {
        var (report, agency, _) = _AddReport("FY2023", new DateTime(2023, 9, 30));
        // A local administrator of the reporting agency is still refused, since these exports need
        // a system administrator.
        var token = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.LocalAdministrator, "local").Token;
        var client = _factory.ClientFor(token);

        var response = await client.PostAsync("/api/Reports/DownloadXmlExportZipFile", _Form(("reportId", report.ReportId), ("exportName", "x"), ("includeNotes", false), ("userLoginGuid", token)));
        // A refusal comes back as a 500 with "Invalid Permissions" in the body, not as a 403.
        Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
        Assert.Contains("Invalid Permissions", await response.Content.ReadAsStringAsync());
        // The CARES mapping view model is refused the same way.
        response = await client.PostAsync("/api/Reports/GetCaresQuestionMappingViewModel", _Form(("reportId", report.ReportId), ("userLoginGuid", token)));
        Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
    }

    [Fact]
    public async Task AdministratorUploadsASmartFormsTemplateAndDownloadsTheFilledForms()
    {
        var (report, agency, _) = _AddReport("FY2025", new DateTime(2025, 9, 30));
        var client = _AdministratorClient(out Guid token);
        // Putting the ReportId in the template name keeps each run's template distinct among the
        // templates already uploaded.
        string templateName = "form" + report.ReportId + ".xml";
        // The login token travels as a multipart field beside the file, since this upload isn't
        // form-url-encoded.
        var upload = new MultipartFormDataContent
        {
            { new StringContent(token.ToString()), "userLoginGuid" },
            { new StringContent("<Form><AgencyName/><UEI/><FNPI1/><FNPI1 heading=\"Actual\"/><Other>kept</Other></Form>"), "file", templateName }
        };

        Assert.True(await (await client.PostAsync("/api/Reports/UploadSmartFormsTemplate", upload)).Content.ReadFromJsonAsync<bool>());
        var model = await (await client.PostAsync("/api/Reports/GetSmartFormsViewModel", _Form(("reportId", report.ReportId), ("userLoginGuid", token)))).Content.ReadFromJsonAsync<JsonElement>();
        // An uploaded template must then be offered in the view model's
        // availableTemplateFileNames.
        Assert.Contains(templateName, model.GetProperty("availableTemplateFileNames").EnumerateArray().Select(n => n.GetString()));
        var response = await client.PostAsync("/api/Reports/DownloadSmartFormsExportZipFile", _Form(("reportId", report.ReportId), ("templateFilename", templateName), ("userLoginGuid", token)));

        // Each filled form is stored in the archive as the agency's UEI, an underscore, then the
        // template name.
        var form = XElement.Parse(_ReadZip(await response.Content.ReadAsByteArrayAsync())[agency.Uei + "_" + templateName]);
        // A bare FNPI1 takes the first heading's value, 10, while heading="Actual" selects 7;
        // AgencyName and UEI are filled, and the unknown Other element keeps its "kept" text.
        Assert.Equal(new[] { agency.AgencyName, agency.Uei, "10", "7", "kept" }, form.Elements().Select(e => e.Value));
    }

    [Fact]
    public async Task AdministratorSavesTheCaresMappingAndDownloadsTheComparisonArchive()
    {
        var annual = _AddReport("Annual", new DateTime(2020, 9, 30));
        // The CARES report points back to the annual one, reuses its agency and triples the
        // answers, giving 30 and 21 against the annual 10 and 7.
        var cares = _AddReport("CARES", new DateTime(2020, 9, 30), annual.Report.ReportId, 3, annual.Agency);
        var client = _AdministratorClient(out Guid token);

        // Maps[0].… names let the form bind into a list of maps on the posted model.
        var saved = await client.PostAsync("/api/Reports/SaveCaresQuestionMapping", _Form(("CaresReportId", cares.Report.ReportId), ("Maps[0].CaresQuestionId", cares.Question.QuestionId),
            ("Maps[0].AnnualReportQuestionId", annual.Question.QuestionId), ("userLoginGuid", token)));
        Assert.True(await saved.Content.ReadFromJsonAsync<bool>());
        var model = await (await client.PostAsync("/api/Reports/GetCaresQuestionMappingViewModel", _Form(("reportId", cares.Report.ReportId), ("userLoginGuid", token)))).Content.ReadFromJsonAsync<JsonElement>();
        // The view model finds the annual report through the CARES report's PreviousReportId and
        // shows its name.
        Assert.Equal("Annual", model.GetProperty("annualReportName").GetString());
        Assert.Equal(annual.Question.QuestionId, model.GetProperty("maps")[0].GetProperty("annualReportQuestionId").GetInt32());
        var response = await client.PostAsync("/api/Reports/DownloadCaresComparisonReportsArchive", _Form(("reportId", cares.Report.ReportId), ("userLoginGuid", token)));

        var csv = _ReadZip(await response.Content.ReadAsByteArrayAsync())[annual.Agency.AgencyId + "_Annual Agency.csv"].Trim().Split('\n').Select(l => l.Trim()).ToList();
        // A row holds the CARES question text, the mapped annual question text, the heading, the
        // CARES value (30 = 10 × 3) and the annual value (10).
        Assert.Equal("\"CARES question\",\"Annual question\",\"Target\",\"30\",\"10\"", csv[1]);
        Assert.Equal("\"CARES question\",\"Annual question\",\"Actual\",\"21\",\"7\"", csv[2]);

        // A map without an annual question unmaps its CARES question.
        await client.PostAsync("/api/Reports/SaveCaresQuestionMapping", _Form(("CaresReportId", cares.Report.ReportId), ("Maps[0].CaresQuestionId", cares.Question.QuestionId), ("Maps[0].AnnualReportQuestionId", ""), ("userLoginGuid", token)));
        // Saving the same CARES question with an empty annual id leaves no map row for it.
        Assert.Equal(0, _factory.WithContext(context => context.CaresQuestionMaps.Count(m => m.CaresQuestionId == cares.Question.QuestionId)));
    }

    [Fact]
    public async Task TransactionLogIsFilteredByDateAndUserAndLeavesOutPageVisits()
    {
        var agency = _factory.AddAgency("Logged Agency");
        var (admin, token) = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.LocalAdministrator, "logadmin");
        var other = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.User, "other").User;
        var elsewhere = _factory.AddAgency("Elsewhere");
        _factory.WithContext(context =>
        {
            // Four entries: the admin deactivating the other user on 5 March at 15:00,
            // reactivating on the 9th, the admin's own page visit, and a deletion in another
            // agency.
            context.TransactionLogs.AddRange(
                new TransactionLog { AgencyId = agency.AgencyId, UserId = other.UserId, PerformedById = admin.UserId, TransactionMsgId = (int)TransactionType.Deactivated, DateTime = new DateTime(2024, 3, 5, 15, 0, 0), WorkTypeId = 1, Notes = "on the 5th" },
                new TransactionLog { AgencyId = agency.AgencyId, UserId = other.UserId, PerformedById = admin.UserId, TransactionMsgId = (int)TransactionType.Reactivated, DateTime = new DateTime(2024, 3, 9), WorkTypeId = 1 },
                new TransactionLog { AgencyId = agency.AgencyId, UserId = admin.UserId, PerformedById = admin.UserId, TransactionMsgId = (int)TransactionType.VisitedPage, DateTime = new DateTime(2024, 3, 5) },
                new TransactionLog { AgencyId = elsewhere.AgencyId, UserId = other.UserId, TransactionMsgId = (int)TransactionType.Deleted, DateTime = new DateTime(2024, 3, 5) });
            return context.SaveChanges();
        });
        var client = _factory.ClientFor(token);

        var model = await (await client.PostAsync("/api/TransactionLog/GetTransactionLogViewModel", _Form(("userLoginGuid", token)))).Content.ReadFromJsonAsync<JsonElement>();
        // A local administrator is not a system administrator, and the view model lists only that
        // user's own agency.
        Assert.False(model.GetProperty("loggedInUserIsSystemAdministrator").GetBoolean());
        Assert.Equal(new[] { "Logged Agency" }, model.GetProperty("agencies").EnumerateArray().Select(a => a.GetProperty("agencyName").GetString()));
        // The filter is user "other", 1 to 5 March, no page visits and work type 1; Take 0 still
        // returns rows here.
        var response = await client.PostAsync("/api/TransactionLog/GetTransactions", _Form(("AgencyId", 0), ("UserId", other.UserId), ("StartDate", "2024-03-01"), ("EndDate", "2024-03-05"),
            ("PageVisits", false), ("Skip", 0), ("Take", 0), ("WorkTypeIds[0]", 1), ("userLoginGuid", token)));

        var transactions = await response.Content.ReadFromJsonAsync<JsonElement>();
        // Only the 15:00 entry on the 5th passes: an end date of the 5th covers that whole day,
        // while the 9th lies outside it.
        Assert.Equal(1, transactions.GetArrayLength());
        Assert.Equal("Deactivated", transactions[0].GetProperty("transactionType").GetString());
        Assert.Equal("logadmin", transactions[0].GetProperty("performedByUsername").GetString());
        Assert.Equal("on the 5th", transactions[0].GetProperty("notes").GetString());

        // AgencyId names the other agency, yet the row returned, Reactivated, belongs to the
        // admin's own agency. The other agency's Deleted row would sort before Reactivated and
        // take this slot, so it is not in the results.
        response = await client.PostAsync("/api/TransactionLog/GetTransactions", _Form(("AgencyId", elsewhere.AgencyId), ("PageVisits", true), ("Skip", 1), ("Take", 1), ("SortColumn", "transactionType"), ("SortDirection", "asc"), ("userLoginGuid", token)));
        Assert.Equal(new[] { "Reactivated" }, (await response.Content.ReadFromJsonAsync<JsonElement>()).EnumerateArray().Select(t => t.GetProperty("transactionType").GetString()));

        // A plain user can't open the transaction log; the refusal is again a 500.
        var userToken = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.User, "plain").Token;
        response = await _factory.ClientFor(userToken).PostAsync("/api/TransactionLog/GetTransactionLogViewModel", _Form(("userLoginGuid", userToken)));
        Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
    }

    [Fact]
    public async Task AdministratorViewsDownloadsAndDeletesTheLogFiles()
    {
        // CreateDirectory also creates any missing parent folders; the writes below need both log
        // directories to exist.
        Directory.CreateDirectory(ViewLogsService.DailyScriptLogsDirectory);
        File.WriteAllText(Path.Combine(ViewLogsService.LogsDirectory, "2000-01-01.log"), "an old error");
        File.WriteAllText(Path.Combine(ViewLogsService.DailyScriptLogsDirectory, "2000-01-02.log"), "a script ran");
        var client = _AdministratorClient(out _);

        string page = await client.GetStringAsync("/Admin/ViewLogs");
        // The page links each file with its dailyScript flag, and the & in the query is
        // HTML-encoded as &amp;.
        Assert.Contains("/Admin/LogFile?filename=2000-01-01.log&amp;dailyScript=false", page);
        Assert.Contains("/Admin/LogFile?filename=2000-01-02.log&amp;dailyScript=true", page);
        Assert.Equal("a script ran", await client.GetStringAsync("/Admin/LogFile?filename=2000-01-02.log&dailyScript=true"));
        // A filename that climbs out of the log directory with ../ gets a 404 and no file
        // contents.
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/Admin/LogFile?filename=../../../COPOSWeb.dll&dailyScript=true")).StatusCode);

        // One request deletes the files in both the main and the daily script log directories.
        Assert.Contains("The log files were deleted.", await client.GetStringAsync("/Admin/DeleteLogFiles"));
        Assert.False(File.Exists(Path.Combine(ViewLogsService.LogsDirectory, "2000-01-01.log")));
        Assert.False(File.Exists(Path.Combine(ViewLogsService.DailyScriptLogsDirectory, "2000-01-02.log")));
    }

    [Fact]
    public async Task ComplianceStatusesFollowTheAgenciesAnswers()
    {
        var agency = _factory.AddAgency("Compliant Agency");
        var (met, unanswered, expired) = _factory.WithContext(context =>
        {
            var category = new OsCategory { CategoryName = "Governance", CategoryOrder = 1, HelpText = "", Goal = new OsGoal { GoalText = "Goal", GoalOrder = 1 } };
            // Standard 3 has NoDays = 30, so a compliance date older than 30 days counts as
            // expired.
            OsStandard Standard(int order, int? noDays) => new OsStandard { Text = "Standard " + order, ShortText = "S" + order, HelpText = "", StandardOrder = order, Category = category, NoDays = noDays };
            var standards = (Standard(1, null), Standard(2, null), Standard(3, 30));
            context.AddRange(standards.Item1, standards.Item2, standards.Item3);
            context.SaveChanges();
            // Standard 1 is met today, standard 2 has no answer, and standard 3 was met 40 days
            // ago.
            context.OsAnswers.AddRange(
                new OsAnswer { AgencyId = agency.AgencyId, StandardId = standards.Item1.StandardId, MetStatus = true, Approved = true, ApprovalInitials = "AB", DateOfCompliance = DateTime.Today },
                new OsAnswer { AgencyId = agency.AgencyId, StandardId = standards.Item3.StandardId, MetStatus = true, Approved = true, ApprovalInitials = "AB", DateOfCompliance = DateTime.Today.AddDays(-40) });
            context.SaveChanges();
            return (standards.Item1.StandardId, standards.Item2.StandardId, standards.Item3.StandardId);
        });
        // A client with no login token is used, since these status endpoints take no
        // userLoginGuid.
        var client = _factory.CreateClient();

        var statuses = await client.GetFromJsonAsync<JsonElement>($"/api/StandardComplianceStatuses/GetAgencyStandardComplianceStatuses/{agency.AgencyId}");
        // Statuses come back in StandardOrder, one per standard, including the unanswered one.
        Assert.Equal(new[] { met, unanswered, expired }, statuses.EnumerateArray().Select(s => s.GetProperty("standardId").GetInt32()));
        Assert.True(statuses[0].GetProperty("standardIsMet").GetBoolean());
        Assert.Equal(JsonValueKind.Null, statuses[1].GetProperty("standardIsMet").ValueKind);
        // 40 days exceeds the 30-day limit, so standard 3 is expired and reported as not met,
        // though its MetStatus is true.
        Assert.True(statuses[2].GetProperty("isExpired").GetBoolean());
        Assert.False(statuses[2].GetProperty("standardIsMet").GetBoolean());

        var status = await client.GetFromJsonAsync<JsonElement>($"/api/StandardComplianceStatuses/GetAgencyStandardComplianceStatuses/{agency.AgencyId}/{met}");
        Assert.Equal("AB", status.GetProperty("approvalInitials").GetString());
        var all = await client.GetFromJsonAsync<JsonElement>("/api/StandardComplianceStatuses/GetAllStandardComplianceStatuses");
        Assert.Contains(all.EnumerateArray(), s => s.GetProperty("agencyId").GetInt32() == agency.AgencyId && s.GetProperty("standardId").GetInt32() == expired);
    }

    [Fact]
    public async Task ExportAndLogPagesAreServedOverTheirApis()
    {
        var client = _AdministratorClient(out _);
        // Assert.Contains matches substrings, so a path without the /api prefix also matches a
        // page that calls /api/… on it.
        foreach (var (page, api) in new[] { ("XmlExport", "/api/Reports/DownloadXmlExportZipFile"), ("SmartFormsExport", "/Reports/UploadSmartFormsTemplate"),
            ("CaresMapping", "/Reports/SaveCaresQuestionMapping"), ("TransactionLog", "/TransactionLog/GetTransactions") })
            Assert.Contains(api, await client.GetStringAsync("/Admin/" + page));
    }
}

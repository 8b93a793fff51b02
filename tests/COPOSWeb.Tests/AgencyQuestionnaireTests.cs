/*
 * Tests the agency questionnaire flow end to end: answering and checking questions, document
 * uploads, fuel prices, submission, single-section send-back and acceptance, the fuel prices
 * spreadsheet and its mail, subcontractor and discretionary sections, who may see a questionnaire,
 * and answers carried over from another report. QuestionnaireFactory swaps the document service
 * for a DispatchProxy that only writes OsDocument rows, so uploads work with the database alone.
 * Each test's constructor seeds its own WAP report and keeps the ids of its sections, questions,
 * follow-ups and item in _ids under short names. The helpers post forms to
 * /api/AgencyQuestionnaire and assert 200. _FillAndSubmit brings the three always-shown sections
 * to complete before submitting.
 */
using System.Globalization;
using System.Net;
using System.Net.Http.Json;
using System.Reflection;
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.AgencyQuestionnaire;
using COPOSWeb.Repository.ViewModel.OsDocument;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using NPOI.XSSF.UserModel;

namespace COPOSWeb.Tests;

/// <summary>
/// The program with documents stored as rows of the user's agency instead of in the document store,
/// which the document service is written against; AdminController gets a throwing IViewLogsService
/// where none is registered, so it can be built.
/// </summary>
public class QuestionnaireFactory : CoposFactory
{
    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        base.ConfigureWebHost(builder);
        builder.ConfigureTestServices(services =>
        {
            // TryAddScoped keeps any IViewLogsService already registered. Only when none exists
            // does a DocumentRows proxy stand in, and it throws NotSupportedException on any call
            // other than UploadOsDocument.
            services.TryAddScoped(typeof(IViewLogsService), _ => DispatchProxy.Create(typeof(IViewLogsService), typeof(DocumentRows)));
            // Registered after the application's own services, so this later registration is the
            // one resolved for IOsDocumentService. Each request scope gets a proxy bound to that
            // scope's context.
            services.AddScoped(provider =>
            {
                // The cast goes through object because Create returns the interface type, not the
                // proxy class that holds Context.
                var store = DispatchProxy.Create<IOsDocumentService, DocumentRows>();
                ((DocumentRows)(object)store).Context = provider.GetRequiredService<COPOSWebContext>();
                return store;
            });
        });
    }

    public class DocumentRows : DispatchProxy
    {
        public COPOSWebContext Context = null!;

        /// <summary>
        /// Handles only UploadOsDocument and reads its arguments by position: index 3 is the file
        /// name, 9 the work type id, and 11 the uploading user. The file content is never stored.
        /// The upload returns at once as a finished task, carrying the new row's DocumentId.
        /// </summary>
        protected override object? Invoke(MethodInfo? targetMethod, object?[]? args)
        {
            if (targetMethod?.Name != nameof(IOsDocumentService.UploadOsDocument)) throw new NotSupportedException(targetMethod?.Name);
            var user = (User)args![11]!;
            var document = new OsDocument { AgencyId = user.AgencyId, Filename = (string)args[3]!, UploaderId = user.UserId, UploadDate = DateTime.Now, EcsDocumentGuid = "", WorkTypeId = (int)args[9]! };
            Context.OsDocuments.Add(document);
            Context.SaveChanges();
            return Task.FromResult(new DocumentUploadResponseViewModel { Filename = document.Filename, Success = true, DocumentId = document.DocumentId });
        }
    }
}

/// <summary>
/// Each test gets a WAP report whose questionnaire has a general section (an imported agency name,
/// a required text of at most 10 characters, a required yes/no with a count required if yes and a
/// past date), a documents section that can be sent back alone (required documents and checkboxes),
/// a fuel prices section, and sections for subcontractors and discretionary requests; an agency user
/// and an administrator of another agency.
/// </summary>
public class AgencyQuestionnaireTests : IClassFixture<QuestionnaireFactory>
{
    private readonly QuestionnaireFactory _factory;
    private readonly int _reportId, _agencyId, _adminId;
    /// <summary>
    /// Maps the short names used in the tests ("text", "Documents", "count", "item" and so on) to
    /// the ids generated when the constructor seeds the rows.
    /// </summary>
    private readonly Dictionary<string, int> _ids = new();
    private readonly HttpClient _agency, _admin;

    public AgencyQuestionnaireTests(QuestionnaireFactory factory)
    {
        _factory = factory;
        string suffix = Guid.NewGuid().ToString("N")[..6];
        _agencyId = factory.AddAgency("Questionnaire Agency " + suffix).AgencyId;
        var agencyUser = factory.AddUserWithLogin(_agencyId, UserTypeEnum.User, "aq" + suffix);
        var admin = factory.AddUserWithLogin(factory.AddAgency("State " + suffix).AgencyId, UserTypeEnum.SystemAdministrator, "aqadmin" + suffix);
        _adminId = admin.User.UserId;
        _reportId = factory.WithContext(c =>
        {
            var report = new Report { Name = "WAP 2025", StartDate = new DateTime(2025, 1, 1), WorkTypeId = (int)WorkTypeEnum.WAP, CurrentQuarter = 1 };
            c.Reports.Add(report);
            c.AgencyWorkTypes.Add(new AgencyWorkType { AgencyId = _agencyId, WorkTypeId = (int)WorkTypeEnum.WAP });
            // Fuel types are added only when the table is empty, as the fixture database is shared
            // by every test in the class. Their names and units end up in the spreadsheet headers.
            if (!c.FuelTypes.Any()) c.FuelTypes.AddRange(new FuelType { Name = "Propane", UnitOfMeasure = "gallon" }, new FuelType { Name = "Wood", UnitOfMeasure = "cord" });
            c.SaveChanges();
            // Each tuple is (name, ForSubContractors, ForDiscretionary, CanSendBackSingleSection),
            // and the index becomes Order. General is therefore the first section, and only
            // Documents can be sent back on its own.
            var sections = new[] { ("General", false, false, false), ("Documents", false, false, true), ("Fuel", false, false, false), ("Subcontracting", true, false, false), ("Discretionary", false, true, false) }
                .Select((s, i) => new AgencyQuestionnaireSection { ReportId = report.ReportId, Name = s.Item1, ForSubContractors = s.Item2, ForDiscretionary = s.Item3, CanSendBackSingleSection = s.Item4, Order = i }).ToList();
            c.AgencyQuestionnaireSections.AddRange(sections);
            c.SaveChanges();
            // Each question is named and placed by its index into the sections list. Its Order is
            // its index in this array. Only "name" is imported, from the agency name, and only
            // "text" has a max length, 10, and a More Information text.
            var questions = new (string Name, int Section, AgencyQuestionnaireQuestionType Type, bool Required, int? MaxLength, AgencyQuestionnaireImportedAnswerType? Imported)[]
            {
                ("name", 0, AgencyQuestionnaireQuestionType.TextboxNarrative, true, null, AgencyQuestionnaireImportedAnswerType.AgencyName),
                ("text", 0, AgencyQuestionnaireQuestionType.TextareaNarrative, true, 10, null),
                ("yesNo", 0, AgencyQuestionnaireQuestionType.YesNo, true, null, null),
                ("documents", 1, AgencyQuestionnaireQuestionType.FileMultiple, true, null, null),
                ("checks", 1, AgencyQuestionnaireQuestionType.CheckboxList, true, null, null),
                ("fuel", 2, AgencyQuestionnaireQuestionType.FuelPrices, true, null, null),
            }.Select((q, i) => (q.Name, Entity: new AgencyQuestionnaireQuestion
            {
                AgencyQuestionnaireSectionId = sections[q.Section].Id, QuestionText = "Question " + q.Name, AgencyQuestionnaireQuestionType = (int)q.Type, Required = q.Required,
                MaxLength = q.MaxLength, AgencyQuestionnaireImportedAnswerType = (int?)q.Imported, Columns = 1, Order = i, MoreInformation = q.Name == "text" ? "Ten characters at most." : null,
            })).ToList();
            c.AgencyQuestionnaireQuestions.AddRange(questions.Select(q => q.Entity));
            c.SaveChanges();
            // The ids exist only after SaveChanges, so they are copied into _ids here.
            questions.ForEach(q => _ids[q.Name] = q.Entity.Id);
            sections.ForEach(s => _ids[s.Name] = s.Id);
            // Two follow-ups on the yes/no question: a count required only when the answer is yes,
            // and an optional date that must be today or earlier.
            var count = new AgencyQuestionnaireFollowUpQuestion { AgencyQuestionnaireQuestionId = _ids["yesNo"], Order = 1, AgencyQuestionnaireQuestionType = (int)AgencyQuestionnaireQuestionType.TextboxInteger, AgencyQuestionnaireRequiredType = (int)AgencyQuestionnaireFollowUpRequiredType.RequiredIfYes };
            var date = new AgencyQuestionnaireFollowUpQuestion { AgencyQuestionnaireQuestionId = _ids["yesNo"], Order = 2, AgencyQuestionnaireQuestionType = (int)AgencyQuestionnaireQuestionType.Date, AgencyQuestionnaireRequiredType = (int)AgencyQuestionnaireFollowUpRequiredType.NotRequired, AgencyQuestionnaireValidationType = (int)AgencyQuestionnaireValidationType.PastDateIncludeToday };
            var item = new AgencyQuestionnaireItem { AgencyQuestionnaireQuestionId = _ids["checks"], ItemText = "Blower door", Order = 1 };
            c.AddRange(count, date, item);
            c.SaveChanges();
            (_ids["count"], _ids["date"], _ids["item"]) = (count.Id, date.Id, item.Id);
            return report.ReportId;
        });
        // Both clients are bound to work type WAP and this test's report.
        _agency = factory.ClientFor(agencyUser.Token, (int)WorkTypeEnum.WAP, _reportId);
        _admin = factory.ClientFor(admin.Token, (int)WorkTypeEnum.WAP, _reportId);
    }

    /// <summary>
    /// Null values are left out of the form, and the rest are formatted with the invariant culture,
    /// so 2.5m is sent as "2.5".
    /// </summary>
    private static Task<HttpResponseMessage> _Post(HttpClient client, string action, params (string Key, object? Value)[] fields) =>
        client.PostAsync("/api/AgencyQuestionnaire/" + action, new FormUrlEncodedContent(fields.Where(f => f.Value != null).Select(f => new KeyValuePair<string, string>(f.Key, Convert.ToString(f.Value, CultureInfo.InvariantCulture)!))));

    private static async Task<T> _Read<T>(HttpClient client, string action, params (string Key, object? Value)[] fields)
    {
        var response = await _Post(client, action, fields);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return (await response.Content.ReadFromJsonAsync<T>())!;
    }

    /// <summary>
    /// Adds the question id and work type 2, the WAP work type these clients use, to the given
    /// answer fields.
    /// </summary>
    private Task<AgencyQuestionnaireSectionViewModel> _Answer(string question, params (string Key, object? Value)[] fields) =>
        _Read<AgencyQuestionnaireSectionViewModel>(_agency, "SaveAgencyQuestionnaireAnswer", fields.Append(("questionId", _ids[question])).Append(("workTypeId", 2)).ToArray());

    /// <summary>
    /// Checks and saves a section. The returned model carries the error messages and the section's
    /// state.
    /// </summary>
    private Task<SaveAgencyQuestionnaireSectionViewModel> _Save(string section) => _Read<SaveAgencyQuestionnaireSectionViewModel>(_agency, "SaveAgencyQuestionnaireSection", ("sectionId", _ids[section]));

    private Task<AgencyQuestionnaireStatusViewModel> _Status() => _Read<AgencyQuestionnaireStatusViewModel>(_agency, "GetAgencyQuestionnaireStatusViewModel", ("reportId", _reportId));

    /// <summary>
    /// Looks up the fuel type's id by name in the database. A null unit cost is dropped from the
    /// form, as used for "not applicable".
    /// </summary>
    private Task<AgencyQuestionnaireSectionViewModel> _FuelPrice(string name, decimal? unitCost, bool notApplicable = false) => _Read<AgencyQuestionnaireSectionViewModel>(_agency, "SaveFuelPrice",
        ("sectionId", _ids["Fuel"]), ("reportId", _reportId), ("fuelTypeId", _factory.WithContext(c => c.FuelTypes.Single(f => f.Name == name).Id)), ("unitCost", unitCost), ("notApplicable", notApplicable));

    private async Task<AgencyQuestionnaireSectionViewModel> _Upload(string filename)
    {
        // A multipart form with the question id and one three-byte file under the "files" field.
        var form = new MultipartFormDataContent { { new StringContent(_ids["documents"].ToString()), "questionId" }, { new ByteArrayContent(new byte[] { 1, 2, 3 }), "files", filename } };
        var response = await _agency.PostAsync("/api/AgencyQuestionnaire/UploadDocumentsToQuestion", form);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return (await response.Content.ReadFromJsonAsync<AgencyQuestionnaireSectionViewModel>())!;
    }

    /// <summary>
    /// The "name" question needs no answer because it is filled from the agency name. "Lancaster"
    /// keeps "text" under 10 characters. Answering "no" leaves the count follow-up unrequired, and
    /// Wood is marked not applicable. The subcontracting and discretionary sections are not shown
    /// unless the agency has subcontractors or discretionary requests, so only three sections are
    /// saved before submitting.
    /// </summary>
    private async Task _FillAndSubmit()
    {
        await _Answer("text", ("answerStr", "Lancaster"));
        await _Answer("yesNo", ("answerBool", false));
        await _Upload("training.pdf");
        await _Answer("checks", ("itemId", _ids["item"]), ("answerBool", true));
        await _FuelPrice("Propane", 2.5m);
        await _FuelPrice("Wood", null, true);
        foreach (var section in new[] { "General", "Documents", "Fuel" })
            Assert.Empty((await _Save(section)).ErrorMessages);
        Assert.Equal(HttpStatusCode.OK, (await _Post(_agency, "SubmitAgencyQuestionnaire", ("reportId", _reportId), ("workTypeId", 2))).StatusCode);
    }

    /// <summary>
    /// Reads this agency's alerts of one type straight from the database.
    /// </summary>
    private List<Alert> _Alerts(AlertType type) => _factory.WithContext(c => c.Alerts.Where(a => a.AgencyId == _agencyId && a.AlertType == (int)type).ToList());

    [Fact]
    public async Task AgencyAnswersTheSectionsAttachesADocumentAndSubmits()
    {
        var status = await _Status();
        // Without subcontractors or discretionary requests, only the three general sections are
        // listed, all incomplete.
        Assert.Equal(new[] { "General", "Documents", "Fuel" }, status.Sections.Select(s => s.SectionName));
        Assert.Equal("The following sections are incomplete: General, Documents, Fuel.", status.SubmissionUnavailableReason);
        Assert.Equal(_ids["General"], (await _agency.GetFromJsonAsync<Dictionary<string, int>>("/api/AgencyQuestionnaire/GetFirstAgencyQuestionnaireSectionId?reportId=" + _reportId))!["sectionId"]);
        Assert.Equal("Ten characters at most.", (await _Read<AgencyQuestionnaireMoreInformationViewModel>(_agency, "GetMoreInformationViewModel", ("questionId", _ids["text"]))).MoreInformation);

        var save = await _Save("General");
        // Only "text" and "yesNo" are reported. "name" already holds an answer, shown on the next
        // line as the agency name.
        Assert.Equal(new[] { "Question text: An answer is required.", "Question yesNo: An answer is required." }, save.ErrorMessages);
        Assert.StartsWith("Questionnaire Agency", save.Model.Questions.Single(q => q.Id == _ids["name"]).Answer.AnswerStr);
        Assert.Equal("training.pdf", Assert.Single((await _Upload("training.pdf")).Questions.Single(q => q.Id == _ids["documents"]).Documents).Filename);

        await _FillAndSubmit();
        // Submitting locks the questionnaire, raises one alert for the program specialist, and
        // refuses later answer saves with a server error.
        Assert.Equal("The Agency Questionnaire has been submitted and is awaiting review.", (await _Status()).SubmissionUnavailableReason);
        Assert.True(Assert.Single(_Alerts(AlertType.MelbenexAgencyQuestionnaireSubmitted)).IsProgramSpecialistAlert);
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(_agency, "SaveAgencyQuestionnaireAnswer", ("questionId", _ids["text"]), ("answerStr", "x"), ("workTypeId", 2))).StatusCode);
    }

    [Fact]
    public async Task AdministratorSendsBackOneSectionWithCommentsAndAcceptsTheResubmission()
    {
        await _FillAndSubmit();
        // Only an administrator may write comments on a section.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(_agency, "SaveMelbenexComments", ("sectionId", _ids["Documents"]), ("agencyId", _agencyId), ("comments", "x"))).StatusCode);
        var section = await _Read<AgencyQuestionnaireSectionViewModel>(_admin, "SaveMelbenexComments", ("sectionId", _ids["Documents"]), ("agencyId", _agencyId), ("comments", "Attach this year's records"));
        Assert.True(section.Readonly && section.SendBackAvailable && section.CanSendBackSingleSection);
        // General does not allow a single-section send-back, so the request fails. Documents,
        // which does, is sent back next.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(_admin, "SendBackAgencyQuestionnaire", ("reportId", _reportId), ("sectionId", _ids["General"]), ("agencyId", _agencyId), ("singleSection", true))).StatusCode);
        await _Read<AgencyQuestionnaireSectionViewModel>(_admin, "SendBackAgencyQuestionnaire", ("reportId", _reportId), ("sectionId", _ids["Documents"]), ("agencyId", _agencyId), ("singleSection", true));

        // Only the sent-back section reopens: it alone is incomplete, a returned alert is raised,
        // the submitted alert is marked worked, and the other sections stay locked.
        Assert.Equal("Documents", Assert.Single((await _Status()).Sections, s => !s.Complete).SectionName);
        Assert.Single(_Alerts(AlertType.AgencyQuestionnaireReturned));
        Assert.True(Assert.Single(_Alerts(AlertType.MelbenexAgencyQuestionnaireSubmitted)).Worked);
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(_agency, "SaveAgencyQuestionnaireAnswer", ("questionId", _ids["text"]), ("answerStr", "x"), ("workTypeId", 2))).StatusCode);
        var documents = await _Read<AgencyQuestionnaireSectionViewModel>(_agency, "GetAgencyQuestionnaireSectionViewModel", ("sectionId", _ids["Documents"]));
        Assert.Equal("Attach this year's records", documents.MelbenexComments);
        // With its one document removed, the section fails its check until a new document is
        // uploaded.
        documents = await _Read<AgencyQuestionnaireSectionViewModel>(_agency, "RemoveDocumentFromQuestion", ("questionId", _ids["documents"]), ("documentId", documents.Questions.Single(q => q.Id == _ids["documents"]).Documents.Single().Id));
        Assert.Equal("Question documents: At least one document is required.", Assert.Single((await _Save("Documents")).ErrorMessages));
        await _Upload("training-2025.pdf");
        Assert.Empty((await _Save("Documents")).ErrorMessages);
        // Resubmitting marks the returned alert worked.
        Assert.Equal(HttpStatusCode.OK, (await _Post(_agency, "SubmitAgencyQuestionnaire", ("reportId", _reportId), ("workTypeId", 2))).StatusCode);
        Assert.True(_Alerts(AlertType.AgencyQuestionnaireReturned).Single().Worked);

        var review = await _Read<ReviewAgencyQuestionnairesViewModel>(_admin, "GetReviewAgencyQuestionnairesViewModel", ("reportId", _reportId));
        // The review lists the questionnaire as submitted, together with the report's first
        // section and its work type name.
        Assert.Equal(("Submitted", _ids["General"], "WAP"), (Assert.Single(review.SubmittedQuestionnaires, q => q.AgencyId == _agencyId).Status, review.FirstSectionId, review.WorkTypeName));
        Assert.True((await _Read<AgencyQuestionnaireSectionViewModel>(_admin, "AcceptAgencyQuestionnaire", ("reportId", _reportId), ("sectionId", _ids["General"]), ("agencyId", _agencyId))).Accepted);
        review = await _Read<ReviewAgencyQuestionnairesViewModel>(_admin, "GetReviewAgencyQuestionnairesViewModel", ("reportId", _reportId));
        Assert.Equal("Test SystemAdministrator", Assert.Single(review.AcceptedQuestionnaires, q => q.AgencyId == _agencyId).ApproverName);
        Assert.Equal("The Agency Questionnaire has been accepted.", (await _Status()).SubmissionUnavailableReason);
        // A questionnaire already accepted cannot be accepted again.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(_admin, "AcceptAgencyQuestionnaire", ("reportId", _reportId), ("sectionId", _ids["General"]), ("agencyId", _agencyId))).StatusCode);
        Assert.Contains("tblSubmitted", await (await _admin.GetAsync("/Admin/ReviewAgencyQuestionnaires")).Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task FuelPricesReportDownloadsForAnAdministratorAndIsMailed()
    {
        await _FuelPrice("Propane", 2.5m);
        // A cost of 9 is sent for Wood, but the not-applicable flag wins and the sheet shows
        // "N/A".
        await _FuelPrice("Wood", 9m, true);
        // The report is for administrators only: the agency user's download fails.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _agency.GetAsync("/api/AgencyQuestionnaire/DownloadFuelPricesReport?reportId=" + _reportId)).StatusCode);

        var response = await _admin.GetAsync("/api/AgencyQuestionnaire/DownloadFuelPricesReport?reportId=" + _reportId);
        Assert.Equal("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", response.Content.Headers.ContentType!.MediaType);
        var sheet = new XSSFWorkbook(await response.Content.ReadAsStreamAsync()).GetSheet("Fuel Prices");
        Assert.Equal(new[] { "Agency", "Propane (per gallon)", "Wood (per cord)" }, sheet.GetRow(0).Cells.Select(c => c.StringCellValue));
        var row = sheet.GetRow(1);
        // Row 1 is this test's agency, since only it has prices for this test's report. Its
        // Propane cost is a number and its Wood cell is text.
        Assert.Equal((2.5, "N/A"), (row.GetCell(1).NumericCellValue, row.GetCell(2).StringCellValue));

        var pickup = Path.GetFullPath(_factory.Services.GetRequiredService<IConfiguration>()["Email:PickupDirectory"]!);
        // Files already in the pickup directory are noted, so that the new mail can be found among
        // those written by other tests.
        var before = Directory.Exists(pickup) ? Directory.GetFiles(pickup).ToHashSet() : new HashSet<string>();
        Assert.Equal(HttpStatusCode.OK, (await _Post(_admin, "EmailFuelPricesReport", ("reportId", _reportId))).StatusCode);
        // The mail is matched by the attachment name, which includes the report id.
        var mail = Assert.Single(Directory.GetFiles(pickup).Where(f => !before.Contains(f)).Select(File.ReadAllText), m => m.Contains("FuelPricesReport-" + _reportId + "-"));
        Assert.Contains("Subject: Fuel Prices Report", mail);
    }

    [Fact]
    public async Task FollowUpsLengthsDatesAndFuelCostsAreCheckedAsTheirRulesSay()
    {
        // "Eleven char" is 11 characters, one over the limit. It is still saved but flagged.
        var section = await _Answer("text", ("answerStr", "Eleven char"));
        Assert.True(section.Questions.Single(q => q.Id == _ids["text"]).ViolatingMaxCharacterLength);
        // A "yes" answer makes the count follow-up required.
        section = await _Answer("yesNo", ("answerBool", true));
        Assert.True(section.Questions.Single(q => q.Id == _ids["yesNo"]).FollowUpQuestions.Single(f => f.Id == _ids["count"]).Required);
        // Tomorrow breaks the date's today-or-earlier rule, and the message is shown on the
        // follow-up.
        section = await _Read<AgencyQuestionnaireSectionViewModel>(_agency, "SaveAgencyQuestionnaireFollowUpAnswer", ("followUpQuestionId", _ids["date"]), ("answerDate", DateTime.Today.AddDays(1).ToString("yyyy-MM-dd")));
        Assert.Equal("The date must be today or earlier.", section.Questions.Single(q => q.Id == _ids["yesNo"]).FollowUpQuestions.Single(f => f.Id == _ids["date"]).ValidationMessage);
        // The section save repeats all three problems, one line each, in this order.
        Assert.Equal(new[] { "Question text: the answer is longer than 10 characters.", "Question yesNo: a follow-up answer is required.", "Question yesNo: The date must be today or earlier." }, (await _Save("General")).ErrorMessages);

        await _Answer("yesNo", ("answerBool", false));
        // "Ten chars" is 9 characters. With the answer "no" and a date of today, General saves
        // with no errors and is complete.
        await _Answer("text", ("answerStr", "Ten chars"));
        await _Read<AgencyQuestionnaireSectionViewModel>(_agency, "SaveAgencyQuestionnaireFollowUpAnswer", ("followUpQuestionId", _ids["date"]), ("answerDate", DateTime.Today.ToString("yyyy-MM-dd")));
        var saved = await _Save("General");
        Assert.True(saved.ErrorMessages.Count == 0 && saved.Model.Complete);

        // A zero cost is invalid, while Wood marked not applicable with no cost is valid.
        await _FuelPrice("Propane", 0m);
        section = await _FuelPrice("Wood", null, true);
        Assert.Equal((true, false), (section.Questions.Single().FuelTypes.Single(f => f.Name == "Propane").Invalid, section.Questions.Single().FuelTypes.Single(f => f.Name == "Wood").Invalid));
        Assert.Equal("Question fuel: a unit cost must be greater than zero.", Assert.Single((await _Save("Fuel")).ErrorMessages));
    }

    [Fact]
    public async Task SubcontractorAndDiscretionarySectionsShowForAgenciesThatHaveThemAndTheirAnswersAreChecked()
    {
        var requestId = _factory.WithContext(c =>
        {
            c.AgencySubContractors.Add(new AgencySubContractor { AgencyId = _agencyId, WorkTypeId = (int)WorkTypeEnum.WAP, Name = "Builders" });
            var request = new DiscretionaryRequest { AgencyId = _agencyId, ReportId = _reportId, Name = "Furnaces", ProcessedAmount = 5000, Status = (int)DiscretionaryRequestStatus.Processed, Goal1 = "Replace 10 furnaces" };
            // Fills every string property still null with an empty string before the insert.
            foreach (var property in typeof(DiscretionaryRequest).GetProperties().Where(p => p.PropertyType == typeof(string) && p.GetValue(request) == null)) property.SetValue(request, "");
            c.DiscretionaryRequests.Add(request);
            c.SaveChanges();
            return request.Id;
        });
        // With a subcontractor and a discretionary request for this agency, all five sections are
        // listed.
        Assert.Equal(5, (await _Status()).Sections.Count);

        // Posts indexed fields for the first discretionary request, so they bind as a list. Null
        // arguments are left out of the form.
        Func<object?, object?, string?, Task<AgencyQuestionnaireSectionViewModel>> discretionary = (expended, goalMet, explanation) => _Read<AgencyQuestionnaireSectionViewModel>(_agency, "SaveAgencyQuestionnaireDiscretionaryAnswers",
            ("sectionId", _ids["Discretionary"]), ("workTypeId", 2), ("closingComments", "Done"), ("discretionaryRequests[0].discretionaryRequestId", requestId),
            ("discretionaryRequests[0].fullAmountExpended", expended), ("discretionaryRequests[0].notExpendedExplanation", explanation), ("discretionaryRequests[0].goal1MetAnswer", goalMet), ("discretionaryRequests[0].isPilotProject", 2));
        // Full amount answer 2 with no explanation and no goal answer gives two errors. Answer 2
        // with goal answer 3 and an explanation leaves only the goals-not-met comment. Answers 1
        // and 1 pass.
        var section = await discretionary(2, null, null);
        Assert.Equal(("Furnaces", 5000, "Done"), (section.DiscretionaryRequests.Single().Name, section.DiscretionaryRequests.Single().ProcessedAmount, section.DiscretionaryClosingComments));
        Assert.Equal(new[] { "Furnaces: explain why the full amount was not expended.", "Furnaces: answer whether each goal was met." }, (await _Save("Discretionary")).ErrorMessages);
        await discretionary(2, 3, "Prices rose");
        Assert.Equal("Furnaces: comment on the goals not met.", Assert.Single((await _Save("Discretionary")).ErrorMessages));
        await discretionary(1, 1, null);
        Assert.Empty((await _Save("Discretionary")).ErrorMessages);
        // A request id that does not belong to this agency and report is refused.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(_agency, "SaveAgencyQuestionnaireDiscretionaryAnswers", ("sectionId", _ids["Discretionary"]), ("workTypeId", 2), ("discretionaryRequests[0].discretionaryRequestId", requestId + 1000))).StatusCode);
    }

    [Fact]
    public async Task OnlyTheAgencyAndAdministratorsSeeItAndAnOpenQuestionStartsFromLastYearsAnswerAndListsUnmetStandards()
    {
        // A local administrator of a different agency cannot read this agency's section, while a
        // system administrator can read it, but only as read-only.
        var other = _factory.ClientFor(_factory.AddUserWithLogin(_factory.AddAgency("Other").AgencyId, UserTypeEnum.LocalAdministrator, "other" + _agencyId).Token, (int)WorkTypeEnum.WAP, _reportId);
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(other, "GetAgencyQuestionnaireSectionViewModel", ("sectionId", _ids["General"]), ("agencyId", _agencyId))).StatusCode);
        Assert.True((await _Read<AgencyQuestionnaireSectionViewModel>(_admin, "GetAgencyQuestionnaireSectionViewModel", ("sectionId", _ids["General"]), ("agencyId", _agencyId))).Readonly);

        _factory.WithContext(c =>
        {
            // A question with an answer stored under a different report id. The "text" question is
            // then pointed at it with UsePreviousYearValue, and ListUnmetStandards is turned on.
            var lastYear = new AgencyQuestionnaireQuestion { AgencyQuestionnaireSectionId = _ids["Subcontracting"], QuestionText = "Last year", AgencyQuestionnaireQuestionType = 1, Columns = 1 };
            c.AgencyQuestionnaireQuestions.Add(lastYear);
            c.SaveChanges();
            c.AgencyQuestionnaireAnswers.Add(new AgencyQuestionnaireAnswer { AgencyQuestionnaireQuestionId = lastYear.Id, AgencyId = _agencyId, ReportId = 1, AnswerStr = "York" });
            var text = c.AgencyQuestionnaireQuestions.Single(q => q.Id == _ids["text"]);
            (text.UsePreviousYearValue, text.PreviousAgencyQuestionnaireQuestionId, text.ListUnmetStandards) = (true, lastYear.Id, true);
            var category = new OsCategory { CategoryName = "Board", CategoryOrder = 1, HelpText = "", Goal = new OsGoal { GoalText = "Governance", GoalOrder = 1 } };
            c.Add(category);
            c.SaveChanges();
            // Two standards, each with history rows from five and two months back. The older row
            // leaves MetStatus unset, and the newer one is unmet for 1.1 and met for 1.2.
            foreach (var (shortText, metTwoMonthsAgo, order) in new[] { ("1.1", false, 1), ("1.2", true, 2) })
            {
                var standard = new OsStandard { Text = "Standard " + shortText, ShortText = shortText, HelpText = "", CategoryId = category.CategoryId, StandardOrder = order };
                c.Add(standard);
                c.SaveChanges();
                c.OsHistories.AddRange(new OsHistory { AgencyId = _agencyId, StandardId = standard.StandardId, Hdate = DateTime.Today.AddMonths(-5), ApprovalInitials = "" },
                    new OsHistory { AgencyId = _agencyId, StandardId = standard.StandardId, Hdate = DateTime.Today.AddMonths(-2), ApprovalInitials = "", MetStatus = metTwoMonthsAgo });
            }
            return c.SaveChanges();
        });
        var question = (await _Read<AgencyQuestionnaireSectionViewModel>(_agency, "GetAgencyQuestionnaireSectionViewModel", ("sectionId", _ids["General"]))).Questions.Single(q => q.Id == _ids["text"]);
        // With no answer of its own, the question starts from the other report's answer and counts
        // as answered.
        Assert.Equal(("York", true), (question.Answer.AnswerStr, question.HasAnswer));
        Assert.Equal(new[] { "1.1", "1.2" }, question.UnmetStandards.Select(s => s.ShortText));
        // Both standards are listed as unmet, but only 1.1, unmet in its latest history row as
        // well, counts as unmet for four consecutive months.
        Assert.Equal("1.1", Assert.Single(question.StandardsUnMetForFourConsecutiveMonths).ShortText);
    }
}

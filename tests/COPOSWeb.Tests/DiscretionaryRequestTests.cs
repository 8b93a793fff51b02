/*
 * Tests the discretionary request API end to end for the CSBG and WAP work types. Each test builds
 * its own report and agency (a CSBG report with one question and a small budget, or a WAP plan via
 * WapPlan) and logs in users with clients bound to them. Requests are posted as form fields in the
 * nested names the page's form uses, and the JSON replies are read back into view models. Each
 * test walks one request through its life, such as saving, validation, submission, state
 * processing or denial, disposal and restore, and question management. At key steps it checks the
 * database through WithContext.
 */
using System.Globalization;
using System.Net;
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using COPOSWeb.Repository.ViewModel;
using COPOSWeb.Repository.ViewModel.DiscretionaryRequest;

namespace COPOSWeb.Tests;

/// <summary>
/// Every test creates its own report and agency, so tests sharing the fixture database do not see
/// each other's requests.
/// </summary>
public class DiscretionaryRequestTests : IClassFixture<CoposFactory>
{
    /// <summary>
    /// The class fixture, shared by all tests of the class and holding one database.
    /// </summary>
    private readonly CoposFactory _factory;

    public DiscretionaryRequestTests(CoposFactory factory) => _factory = factory;

    /// <summary>
    /// Ids a CSBG test needs for building answers and clients. SalariesId is the one budget line
    /// the answers fill in.
    /// </summary>
    private record Csbg(int ReportId, int QuestionId, int SalariesId, Agency Agency);

    /// <summary>
    /// A CSBG report that takes requests, with a required question of at most 40 characters and a
    /// budget of a header, two lines and a total.
    /// </summary>
    private Csbg _AddCsbgReport() => _factory.WithContext(c =>
    {
        // ShortText and WAPShortText are set here, presumably because these columns are required
        // when saving.
        var agency = new Agency { AgencyName = "Csbg Agency " + Guid.NewGuid().ToString("N")[..6], ShortText = "CA", WAPShortText = "", FirstReportId = 1 };
        // AllowDiscretionaryRequests must be true for the report to take requests. The tests
        // expect CanAddNewDiscretionaryRequests to follow from it.
        var report = new Report { Name = "2025 CSBG", WorkTypeId = (int)WorkTypeEnum.CSBG, AllowDiscretionaryRequests = true, CurrentQuarter = 1 };
        c.AddRange(agency, report);
        c.SaveChanges();
        // MaxLength 40 and Required together give the length error that the first save expects.
        var question = new DiscretionaryRequestQuestion { ReportId = report.ReportId, QuestionText = "What need will the funds meet?", QuestionNumber = "1.", QuestionType = (int)DiscretionaryRequestQuestionType.Narrative, MaxLength = 40, Order = 1, Required = true };
        // Builds a budget row for this report. FormLevel 0 is used for the header and total and 1
        // for the lines; Order sets the listed order Personnel, Salaries, Other, Total.
        BudgetItem Item(string text, int level, int order, bool header = false, bool total = false) => new() { ReportId = report.ReportId, Text = text, EsaText = "", EsaCssClassName = "", FormLevel = level, Order = order, IsHeader = header, IsTotal = total };
        var salaries = Item("Salaries", 1, 2);
        c.AddRange(question, Item("Personnel", 0, 1, header: true), salaries, Item("Other", 1, 3), Item("Total", 0, 4, total: true));
        c.SaveChanges();
        // The ids are set by the SaveChanges above and are returned for use in answer field names.
        return new Csbg(report.ReportId, question.Id, salaries.Id, agency);
    });

    /// <summary>
    /// Logs in a new user of the given type at agencyId and binds the client to the work type, the
    /// report and a selected agency. The selected agency is the user's own unless another is given,
    /// as for the masquerading administrator.
    /// </summary>
    private HttpClient _Client(int agencyId, int reportId, UserTypeEnum userType, int workTypeId, int? selectedAgencyId = null) =>
        _factory.ClientFor(_factory.AddUserWithLogin(agencyId, userType, "u" + Guid.NewGuid().ToString("N")[..8]).Token, workTypeId, reportId, selectedAgencyId ?? agencyId);

    /// <summary>
    /// Sends each value in invariant culture and turns null into an empty string. A null
    /// productionPlanId therefore arrives as an empty field.
    /// </summary>
    private static Task<HttpResponseMessage> _Post(HttpClient client, string action, params (string Key, object? Value)[] fields) =>
        client.PostAsync("/api/DiscretionaryRequests/" + action, new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.Key, Convert.ToString(f.Value, CultureInfo.InvariantCulture) ?? ""))));

    /// <summary>
    /// Posts to the action and reads the reply as the request form's view model.
    /// </summary>
    private static async Task<DiscretionaryRequestViewModel> _Request(HttpClient client, string action, params (string, object?)[] fields) =>
        await WapPlan.Read<DiscretionaryRequestViewModel>(await _Post(client, action, fields));

    /// <summary>
    /// The fields as the request form sends them (jQuery's nested form encoding).
    /// </summary>
    private static async Task<SaveDiscretionaryRequestViewModel> _Save(HttpClient client, int id, int reportId, int? planId, string name, int amount, params (string, object?)[] answers) =>
        await WapPlan.Read<SaveDiscretionaryRequestViewModel>(await _Post(client, "SaveDiscretionaryRequest", new (string, object?)[] { ("isMasquerading", "false"), ("discretionaryRequest[id]", id),
            ("discretionaryRequest[reportId]", reportId), ("discretionaryRequest[productionPlanId]", planId), ("discretionaryRequest[name]", name), ("discretionaryRequest[amount]", amount),
            ("discretionaryRequest[agencyComments]", "") }.Concat(answers).ToArray()));

    /// <summary>
    /// Builds one narrative answer for the report's question and one budget answer for Salaries,
    /// indexed [0] as the form sends them.
    /// </summary>
    private static (string, object?)[] _Answers(Csbg report, string answer, int salaries) =>
        [("discretionaryRequest[narrativeAnswers][0][discretionaryRequestQuestionId]", report.QuestionId), ("discretionaryRequest[narrativeAnswers][0][answer]", answer),
         ("discretionaryRequest[budgetAnswers][0][budgetItemId]", report.SalariesId), ("discretionaryRequest[budgetAnswers][0][answer]", salaries)];

    [Fact]
    public async Task AgencyPreparesARequestWithADocumentAndSubmitsIt()
    {
        var report = _AddCsbgReport();
        // An executive director of the new agency, working in CSBG.
        var agency = _Client(report.Agency.AgencyId, report.ReportId, UserTypeEnum.ExecutiveDirector, (int)WorkTypeEnum.CSBG);
        // Id 0 asks for a blank form. The question text is prefixed with its number, and the form
        // is editable.
        var form = await _Request(agency, "GetDiscretionaryRequestViewModel", ("discretionaryRequestId", 0), ("reportId", report.ReportId), ("productionPlanId", ""));
        Assert.Equal(("1. What need will the funds meet?", false), (form.Questions.Single().QuestionDisplayText, form.Readonly));
        Assert.Equal(["Personnel", "Salaries", "Other", "Total"], form.BudgetItems.Select(i => i.Text));

        // A blank name and a 41-character answer against MaxLength 40 fail together. The errors
        // come back in that order, and nothing valid is returned.
        var saved = await _Save(agency, 0, report.ReportId, null, " ", 5000, _Answers(report, new string('x', 41), 5000));
        Assert.False(saved.Valid);
        Assert.Equal(["A name is required.", "The answer to \"What need will the funds meet?\" is longer than 40 characters."], saved.ErrorMessages);
        // Salaries 4000 against an amount of 5000: the final total row shows 4000, does not match,
        // and submission stays unavailable.
        saved = await _Save(agency, 0, report.ReportId, null, "Food pantry", 5000, _Answers(report, "Hunger in the county", 4000));
        form = saved.DiscretionaryRequestViewModel;
        Assert.Equal((true, "$5,000", 4000, false, false), (saved.Valid, form.DiscretionaryRequest.AmountDisplay, form.BudgetItems.Last().Total, form.FinalTotalMatchesAmount, form.SubmissionAvailable));
        // Saving the same id with Salaries 5000 makes the total match the amount, which enables
        // submission.
        saved = await _Save(agency, saved.DiscretionaryRequestId, report.ReportId, null, "Food pantry", 5000, _Answers(report, "Hunger in the county", 5000));
        Assert.True(saved.DiscretionaryRequestViewModel.SubmissionAvailable);

        int documentId = _factory.WithContext(c =>
        {
            // A document row is written directly for the agency, so the documents view model has
            // one file to list and attach.
            var document = new OsDocument { AgencyId = report.Agency.AgencyId, Filename = "pantry-quote.pdf", EcsDocumentGuid = "ecs-1", UploadDate = DateTime.Now, UploaderId = form.AgencyId, WorkTypeId = (int)WorkTypeEnum.CSBG };
            c.OsDocuments.Add(document);
            c.SaveChanges();
            return document.DocumentId;
        });
        var documents = await WapPlan.Read<DiscretionaryRequestDocumentsViewModel>(await _Post(agency, "GetDiscretionaryRequestDocumentsViewModel", ("reportId", report.ReportId), ("agencyId", report.Agency.AgencyId)));
        Assert.Equal("pantry-quote.pdf", documents.DocumentsByName.Single().Filename);
        // Attaching by id returns the form with the document among the request's documents.
        form = await _Request(agency, "AddDocument", ("discretionaryRequestId", saved.DiscretionaryRequestId), ("documentId", documentId));
        Assert.Equal("pantry-quote.pdf", form.DiscretionaryRequest.Documents.Single().Filename);

        // Submitting makes the form read-only and removes the submit option.
        form = await _Request(agency, "SubmitDiscretionaryRequest", ("discretionaryRequestId", saved.DiscretionaryRequestId));
        Assert.Equal(("Submitted", true, false), (form.DiscretionaryRequest.StatusText, form.Readonly, form.SubmissionAvailable));
        // Exactly one alert is raised for the submitted request, of type
        // MelbenexDiscretionaryRequestSubmitted.
        Assert.Equal((int)AlertType.MelbenexDiscretionaryRequestSubmitted, _factory.WithContext(c => c.Alerts.Single(a => a.DiscretionaryRequestId == saved.DiscretionaryRequestId).AlertType));
        // A later save of a submitted request is refused with a single read-only error.
        saved = await _Save(agency, saved.DiscretionaryRequestId, report.ReportId, null, "Renamed", 5000);
        Assert.Equal(["This request is read only."], saved.ErrorMessages);
        // The submitted request is still listed, and new requests can still be added.
        var list = await WapPlan.Read<ManageDiscretionaryRequestsViewModel>(await _Post(agency, "GetManageDiscretionaryRequestViewModel", ("reportId", report.ReportId), ("productionPlanId", ""), ("agencyId", report.Agency.AgencyId)));
        Assert.Equal(("Food pantry", true), (list.DiscretionaryRequestViewModels.Single().DiscretionaryRequest.Name, list.CanAddNewDiscretionaryRequests));
    }

    /// <summary>
    /// An additional funding request starts from the agency's WAP budget; processing it applies
    /// its budget to the agency's own and adds its amount to the agency's allocations.
    /// </summary>
    [Fact]
    public async Task StateProcessesOneRequestDeniesAnotherAndTheAgencyRestoresADeletedOne()
    {
        // A WAP report with a production plan, and agency and administrator clients on it.
        var plan = WapPlan.Add(_factory);
        var agency = plan.Client(_factory, UserTypeEnum.ExecutiveDirector, out _);
        var admin = plan.Client(_factory, UserTypeEnum.SystemAdministrator, out _);
        // Set up the agency's own WAP budget: Materials 9100 plus Health and Safety 900 makes
        // 10000.
        await WapPlan.Post(agency, "SaveWapBudgetInfo", new Repository.DTO.SaveWapBudgetInfoDTO { ProductionPlanId = plan.PlanId, AverageCostPerUnit = 4500 });
        await WapPlan.Post(agency, "SaveWapBudgetItem", plan.Item(plan.MaterialsId, 9100));
        await WapPlan.Post(agency, "SaveWapBudgetItem", plan.Item(plan.HealthAndSafetyId, 900));

        // A 2000 request on the plan. Read with its id, the budget keeps the agency's 10000 total
        // and allows 12000, the 10000 budget plus the 2000 requested.
        int funded = (await _Save(agency, 0, plan.ReportId, plan.PlanId, "Furnaces", 2000)).DiscretionaryRequestId;
        var budget = await WapPlan.Read<WapBudgetViewModel>(await agency.GetAsync($"/api/ProductionPlan/GetWapBudgetViewModel?productionPlanId={plan.PlanId}&discretionaryRequestId={funded}"));
        Assert.Equal((10000, 12000, funded), (budget.BudgetTotal, budget.AllocationTotal, budget.DiscretionaryRequestId));
        // Two Other rows inside the request: index 0 left empty at 0 and index 1 Insulation at
        // 500.
        await WapPlan.Post(agency, "SaveWapBudgetItem", plan.Item(plan.OtherId, 0, 0, "", funded));
        await WapPlan.Post(agency, "SaveWapBudgetItem", plan.Item(plan.OtherId, 500, 1, "Insulation", funded));
        // Materials raised to 10600 gives 10600 + 900 + 500 = 12000, equal to the allocation, so
        // the budget is complete.
        budget = await WapPlan.Post(agency, "SaveWapBudgetItem", plan.Item(plan.MaterialsId, 10600, discretionaryRequestId: funded));
        Assert.True(budget.BudgetComplete);
        // With the budget complete the request submits, and its final total matches the amount.
        var form = await _Request(agency, "SubmitDiscretionaryRequest", ("discretionaryRequestId", funded));
        Assert.Equal((true, true), (form.FinalTotalMatchesAmount, form.IsSubmitted));
        // After submission the empty Other row is gone and Insulation has moved from index 1 to
        // index 0.
        Assert.Equal(0, _factory.WithContext(c => c.WapBudgetAnswers.Single(a => a.DiscretionaryRequestId == funded && a.OtherText == "Insulation").OtherIndex));

        // A 1000 request whose Materials of 10100 plus 900 reaches 11000, matching 10000 plus
        // 1000.
        int denied = (await _Save(agency, 0, plan.ReportId, plan.PlanId, "Vehicle", 1000)).DiscretionaryRequestId;
        await WapPlan.Post(agency, "SaveWapBudgetItem", plan.Item(plan.MaterialsId, 10100, discretionaryRequestId: denied));
        await _Request(agency, "SubmitDiscretionaryRequest", ("discretionaryRequestId", denied));

        // Both submitted requests are listed for review in creation order.
        var review = await WapPlan.Read<ReviewDiscretionaryRequestsViewModel>(await _Post(admin, "GetReviewDiscretionaryRequestsViewModel", ("reportId", plan.ReportId), ("productionPlanId", plan.PlanId)));
        Assert.Equal(["Furnaces", "Vehicle"], review.SubmittedDiscretionaryRequests.Select(r => r.DiscretionaryRequest.Name));
        // An agency user may not process a request, which ends in a server error.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(agency, "ProcessDiscretionaryRequest", ("discretionaryRequestId", funded), ("melbenexComments", ""))).StatusCode);
        // Processing applies the request's budget to the agency's and shows the processed amount.
        form = await _Request(admin, "ProcessDiscretionaryRequest", ("discretionaryRequestId", funded), ("melbenexComments", "Approved."));
        Assert.Equal(("Processed", "$2,000"), (form.DiscretionaryRequest.StatusText, form.DiscretionaryRequest.ProcessedAmountDisplay));
        // Denial sends the request back with the state's comments visible to the agency.
        form = await _Request(admin, "DenyDiscretionaryRequest", ("discretionaryRequestId", denied), ("melbenexComments", "No funds left."));
        Assert.Equal(("Sent Back", "No funds left."), (form.DiscretionaryRequest.StatusText, form.DiscretionaryRequest.MelbenexComments));

        // With no request id the agency's own budget now has Materials 10600, Other 500 and Health
        // and Safety 900, totalling 12000, and allocations rose by the processed 2000.
        budget = await WapPlan.Read<WapBudgetViewModel>(await agency.GetAsync($"/api/ProductionPlan/GetWapBudgetViewModel?productionPlanId={plan.PlanId}"));
        Assert.Equal((12000, 12000, true), (budget.BudgetTotal, budget.AllocationTotal, budget.BudgetComplete));
        // The processed request's Insulation row was copied into the agency's budget at index 0.
        Assert.Equal("Insulation", budget.Categories[0].Items.Single(r => r.WapBudgetItemId == plan.OtherId && r.OtherIndex == 0).OtherText);
        // The denial leaves one unworked AgencyDiscretionaryRequestReturned alert for the denied
        // request.
        Assert.Equal((int)AlertType.AgencyDiscretionaryRequestReturned, _factory.WithContext(c => c.Alerts.Single(a => a.DiscretionaryRequestId == denied && a.Worked == false).AlertType));

        // A sent-back request is editable again, unlike a submitted one.
        Assert.False((await _Request(agency, "GetDiscretionaryRequestViewModel", ("discretionaryRequestId", denied), ("reportId", plan.ReportId), ("productionPlanId", plan.PlanId))).Readonly);
        // Disposing moves Vehicle into the review's deleted list, while Furnaces stays processed.
        Assert.Equal(HttpStatusCode.OK, (await _Post(agency, "DisposeDiscretionaryRequest", ("discretionaryRequestId", denied))).StatusCode);
        review = await WapPlan.Read<ReviewDiscretionaryRequestsViewModel>(await _Post(admin, "GetReviewDiscretionaryRequestsViewModel", ("reportId", plan.ReportId), ("productionPlanId", plan.PlanId)));
        Assert.Equal(("Vehicle", "Furnaces"), (review.DeletedDiscretionaryRequests.Single().DiscretionaryRequest.Name, review.ProcessedDiscretionaryRequests.Single().DiscretionaryRequest.Name));
        // Restoring clears the disposed flag on the same row.
        Assert.Equal(HttpStatusCode.OK, (await _Post(agency, "RestoreDiscretionaryRequest", ("discretionaryRequestId", denied))).StatusCode);
        Assert.Equal("Vehicle", _factory.WithContext(c => c.DiscretionaryRequests.Single(d => d.Id == denied && !d.Disposed).Name));
    }

    [Fact]
    public async Task SavesAreRefusedWhileMasqueradingAndProcessingWhileTheBudgetDoesNotMatch()
    {
        var report = _AddCsbgReport();
        var agency = _Client(report.Agency.AgencyId, report.ReportId, UserTypeEnum.ExecutiveDirector, (int)WorkTypeEnum.CSBG);
        // An administrator from a separate agency, with the CSBG agency as its selected agency.
        var admin = _Client(_factory.AddAgency("State").AgencyId, report.ReportId, UserTypeEnum.SystemAdministrator, (int)WorkTypeEnum.CSBG, report.Agency.AgencyId);
        int id = (await _Save(agency, 0, report.ReportId, null, "Shelter", 3000, _Answers(report, "Homelessness", 3000))).DiscretionaryRequestId;
        await _Request(agency, "SubmitDiscretionaryRequest", ("discretionaryRequestId", id));
        // The amount is changed directly in the database after submission, so the 3000 budget no
        // longer matches.
        _factory.WithContext(c => { c.DiscretionaryRequests.Single(d => d.Id == id).Amount = 2500; return c.SaveChanges(); });

        var form = await _Request(admin, "GetDiscretionaryRequestViewModel", ("discretionaryRequestId", id), ("reportId", report.ReportId), ("productionPlanId", ""));
        // With totals unequal, processing is unavailable and the tooltip says why, but denial is
        // still offered.
        Assert.Equal((false, true, "The budget total does not match the amount requested."), (form.ProcessAvailable, form.DenyFundingAvailable, form.ProcessTooltip));
        // The process action itself also refuses, not just the form flag.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(admin, "ProcessDiscretionaryRequest", ("discretionaryRequestId", id), ("melbenexComments", ""))).StatusCode);
        // A save flagged as masquerading is refused before anything is written.
        var saved = await WapPlan.Read<SaveDiscretionaryRequestViewModel>(await _Post(admin, "SaveDiscretionaryRequest", ("isMasquerading", "true"), ("discretionaryRequest[id]", id), ("discretionaryRequest[name]", "Changed")));
        Assert.Equal(["Changes cannot be saved while masquerading."], saved.ErrorMessages);
        // The amount is still the 2500 written directly, so the refused save changed nothing.
        Assert.Equal(2500, _factory.WithContext(c => c.DiscretionaryRequests.Single(d => d.Id == id).Amount));
    }

    [Fact]
    public async Task AdministratorAddsMovesAndDisposesQuestions()
    {
        var report = _AddCsbgReport();
        var admin = _Client(_factory.AddAgency("State").AgencyId, report.ReportId, UserTypeEnum.SystemAdministrator, (int)WorkTypeEnum.CSBG);
        // Two optional narrative questions are added after the report's existing question.
        foreach (var text in new[] { "Who will be served?", "How will success be measured?" })
            Assert.True(await WapPlan.Read<bool>(await _Post(admin, "SaveDiscretionaryRequestQuestion", ("Id", 0), ("ReportId", report.ReportId), ("QuestionText", text), ("QuestionType", (int)DiscretionaryRequestQuestionType.Narrative), ("Required", "false"))));
        // Blank question text is rejected with false.
        Assert.False(await WapPlan.Read<bool>(await _Post(admin, "SaveDiscretionaryRequestQuestion", ("Id", 0), ("ReportId", report.ReportId), ("QuestionText", " "), ("QuestionType", 1))));
        async Task<ManageDiscretionaryQuestionsViewModel> Questions() => await WapPlan.Read<ManageDiscretionaryQuestionsViewModel>(await admin.GetAsync("/api/DiscretionaryRequests/GetManageDiscretionaryQuestionsViewModel?reportId=" + report.ReportId));
        var last = (await Questions()).Questions.Last();

        // Moving the last question up swaps it with the one before.
        Assert.True(await WapPlan.Read<bool>(await _Post(admin, "MoveDiscretionaryRequestQuestion", ("discretionaryRequestQuestionId", last.Id), ("up", "true"))));
        Assert.Equal(["What need will the funds meet?", "How will success be measured?", "Who will be served?"], (await Questions()).Questions.Select(q => q.QuestionText));
        // The first question cannot move up, so false is returned.
        Assert.False(await WapPlan.Read<bool>(await _Post(admin, "MoveDiscretionaryRequestQuestion", ("discretionaryRequestQuestionId", report.QuestionId), ("up", "true"))));
        // The disposed question leaves the active list, leaving two, and is listed with its type
        // name.
        Assert.True(await WapPlan.Read<bool>(await _Post(admin, "SetDiscretionaryRequestQuestionDisposed", ("discretionaryRequestQuestionId", report.QuestionId), ("disposed", "true"))));
        var questions = await Questions();
        Assert.Equal(("What need will the funds meet?", "Narrative", 2), (questions.DisposedQuestions.Single().QuestionText, questions.DisposedQuestions.Single().QuestionTypeName, questions.Questions.Count));
        var agency = _Client(report.Agency.AgencyId, report.ReportId, UserTypeEnum.ExecutiveDirector, (int)WorkTypeEnum.CSBG);
        // An executive director may not manage questions and gets a server error.
        Assert.Equal(HttpStatusCode.InternalServerError, (await agency.GetAsync("/api/DiscretionaryRequests/GetManageDiscretionaryQuestionsViewModel?reportId=" + report.ReportId)).StatusCode);
    }
}

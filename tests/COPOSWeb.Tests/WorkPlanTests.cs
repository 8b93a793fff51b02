/*
 * Exercises the work plan API as agencies and administrators would, posting form fields to
 * /api/WorkPlan with the caller's login token in userLoginGuid. For each test the constructor
 * seeds a CSBG report with a released allocation that gives the agency 1000, six budget items, one
 * action plan question, an enrollment goal section with five questions, a subcontractor and a
 * document, and records their generated ids in fields and two dictionaries. _Post and _Read, with
 * the _Save, _Budget and _Goal wrappers, build every request from those ids. _FillEverySection
 * brings all four sections to a savable state, which the submission, send-back and subcontractor
 * tests need first. Refused calls are checked as 500 responses, while failed validation comes back
 * as messages in a successful save model.
 */
using System.Net;
using System.Net.Http.Json;
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using COPOSWeb.Repository.ViewModel.WorkPlan;
using Microsoft.Extensions.DependencyInjection;

namespace COPOSWeb.Tests;

/// <summary>
/// Each test gets its own report with work plan content (an allocation of 1000, a budget, an action
/// plan question limited to 20 characters, an enrollment goal section) and an agency with a local
/// administrator, a subcontractor and a document; the administrator belongs to another agency.
/// </summary>
public class WorkPlanTests : IClassFixture<CoposFactory>
{
    private readonly CoposFactory _factory;
    /// <summary>
    /// Ids of the rows seeded in the constructor; xUnit creates a new instance for each test, so
    /// each test works on its own report and agency.
    /// </summary>
    private readonly int _reportId, _agencyId, _allocationId, _questionId, _documentId, _subContractorId;
    /// <summary>
    /// _items maps budget item text to id; _goals maps question text followed by its order to id,
    /// such as "Other4" and "Other5", because two questions share the text "Other".
    /// </summary>
    private readonly Dictionary<string, int> _items = new(), _goals = new();
    private readonly int _goalSectionId;
    private readonly Guid _agencyToken, _adminToken;
    private readonly HttpClient _client;

    public WorkPlanTests(CoposFactory factory)
    {
        _factory = factory;
        // One plain client serves every caller, since identity travels in each form rather than in
        // the client.
        _client = factory.CreateClient();
        // A six-character random suffix keeps agency and user names distinct between tests that
        // share the factory's store.
        string suffix = Guid.NewGuid().ToString("N")[..6];
        _agencyId = factory.AddAgency("Plan Agency " + suffix).AgencyId;
        var agencyUser = factory.AddUserWithLogin(_agencyId, UserTypeEnum.LocalAdministrator, "agency" + suffix);
        _agencyToken = agencyUser.Token;
        // The administrator sits in a separate agency, so reading this agency's plan requires
        // passing agencyId.
        _adminToken = factory.AddUserWithLogin(factory.AddAgency("State " + suffix).AgencyId, UserTypeEnum.SystemAdministrator, "admin" + suffix).Token;
        (_reportId, _allocationId, _questionId, _documentId, _subContractorId, _goalSectionId) = factory.WithContext(c =>
        {
            var report = new Report { Name = "2025", StartDate = new DateTime(2025, 1, 1), WorkTypeId = (int)WorkTypeEnum.CSBG, CurrentQuarter = 1 };
            c.Reports.Add(report);
            // Saved first so that report.ReportId is set before it is copied into the allocation,
            // budget items and question.
            c.SaveChanges();
            c.AgencyWorkTypes.Add(new AgencyWorkType { AgencyId = _agencyId, WorkTypeId = (int)WorkTypeEnum.CSBG });
            // The allocation is 5000 overall, but the agency's share of 1000 is the figure its
            // budget must match, as the budget save message shows.
            var allocation = new WorkPlanAllocation { ReportId = report.ReportId, Title = "CSBG", Amount = 5000, ReleasedToAgencies = true };
            allocation.WorkPlanAllocationAgencyAmounts.Add(new WorkPlanAllocationAgencyAmount { AgencyId = _agencyId, Amount = 1000 });
            c.WorkPlanAllocations.Add(allocation);
            // Each tuple is text, form level, header flag and total flag, and the index becomes
            // Order 0 to 5. "Total Personnel" is the level-1 total over the level-2 rows beneath
            // "Personnel", and "Total" at level 0 is the final total the tests read through
            // IsFinalTotal.
            var items = new (string Text, int Level, bool Header, bool Total)[] { ("Personnel", 1, true, false), ("Salaries", 2, false, false), ("Other", 2, false, false), ("Total Personnel", 1, false, true), ("Travel", 1, false, false), ("Total", 0, false, true) }
                .Select((i, n) => new BudgetItem { ReportId = report.ReportId, Text = i.Text, EsaText = "ESA " + i.Text, EsaCssClassName = "", FormLevel = i.Level, IsHeader = i.Header, IsTotal = i.Total, Order = n }).ToList();
            c.BudgetItems.AddRange(items);
            // The limit of 20 characters is why the first test's 21-character answer is refused.
            var question = new CommunityActionPlanQuestion { ReportId = report.ReportId, Text = "How were needs assessed?", Order = 1, CharacterLimit = 20 };
            c.CommunityActionPlanQuestions.Add(question);
            // The part is linked through its Report navigation, so it takes the report's key on
            // save without an explicit id.
            var section = new Section { Sname = "Employment", Stext = "Employment Indicators", Part = new Part { Report = report, Ptext = "Module 4", LinkName = "M4" } };
            // One heading of each type, Target and Enrolled, gives each question its two goal
            // columns.
            section.Headings.Add(new Heading { Htext = "Target", QuestionType = (int)QuestionTypeEnum.Target });
            section.Headings.Add(new Heading { Htext = "Enrolled", HeadingTypeId = (int)HeadingTypeEnum.Enrolled });
            // Orders 1 to 5. The two "Other" rows are marked OtherColumn and serve as additional
            // indicators, while "Employed in all" is the row the auto-calculate test makes the sum
            // of the first two.
            foreach (var (text, order, other) in new[] { ("Obtained a job", 1, false), ("Kept a job", 2, false), ("Employed in all", 3, false), ("Other", 4, true), ("Other", 5, true) })
                section.Questions.Add(new Question { Qtext = text, ShortQuestionText = text, Qorder = order, OtherColumn = other });
            c.Sections.Add(section);
            var subContractor = new AgencySubContractor { AgencyId = _agencyId, WorkTypeId = (int)WorkTypeEnum.CSBG, Name = "Builders", ServicesProvided = "Repairs" };
            c.AgencySubContractors.Add(subContractor);
            // The document belongs to the agency and is uploaded by its local administrator, so
            // the agency can attach it to its action plan.
            var document = new OsDocument { AgencyId = _agencyId, Filename = "needs.pdf", UploaderId = agencyUser.User.UserId, UploadDate = DateTime.Now, EcsDocumentGuid = "" };
            c.OsDocuments.Add(document);
            c.SaveChanges();
            // Generated ids exist only after SaveChanges, so the dictionaries are filled here,
            // inside the same context.
            items.ForEach(i => _items[i.Text] = i.Id);
            foreach (var q in section.Questions) _goals[q.Qtext + q.Qorder] = q.QuestionId;
            return (report.ReportId, allocation.Id, question.Id, document.DocumentId, subContractor.Id, section.SectionId);
        });
    }

    /// <summary>
    /// Drops fields whose value is null, so an omitted optional value such as otherText is not sent
    /// at all, then appends the token as userLoginGuid.
    /// </summary>
    private Task<HttpResponseMessage> _Post(Guid token, string action, params (string Key, object? Value)[] fields)
    {
        var form = fields.Where(f => f.Value != null).Select(f => new KeyValuePair<string, string>(f.Key, Convert.ToString(f.Value)!)).ToList();
        form.Add(new("userLoginGuid", token.ToString()));
        return _client.PostAsync("/api/WorkPlan/" + action, new FormUrlEncodedContent(form));
    }

    /// <summary>
    /// Asserts 200 before deserialising, so each helper call also checks that the action succeeded.
    /// </summary>
    private async Task<T> _Read<T>(Guid token, string action, params (string Key, object? Value)[] fields)
    {
        var response = await _Post(token, action, fields);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return (await response.Content.ReadFromJsonAsync<T>())!;
    }

    /// <summary>
    /// The action name is "Save" followed by the section, for example SaveBudget; the model reports
    /// IsValid and any messages.
    /// </summary>
    private Task<SaveWorkPlanViewModel> _Save(string section) => _Read<SaveWorkPlanViewModel>(_agencyToken, "Save" + section, ("reportId", _reportId));

    /// <summary>
    /// Sets one budget answer for the agency against the seeded allocation, looking the item up by
    /// its text.
    /// </summary>
    private Task<BudgetViewModel> _Budget(string item, int answer, string? otherText = null) => _Read<BudgetViewModel>(_agencyToken, "UpdateBudgetItem",
        ("budgetItemId", _items[item]), ("workPlanAllocationId", _allocationId), ("answer", answer), ("otherText", otherText));

    /// <summary>
    /// Question keys are text plus order, such as "Obtained a job1".
    /// </summary>
    private Task<EnrollmentGoalsViewModel> _Goal(string question, int target, int enrollment, string? otherText = null) => _Read<EnrollmentGoalsViewModel>(_agencyToken, "UpdateEnrollmentGoal",
        ("questionId", _goals[question]), ("target", target), ("enrollment", enrollment), ("otherText", otherText));

    /// <summary>
    /// Fills each section so that it saves, as an agency would.
    /// </summary>
    private async Task _FillEverySection()
    {
        // Row 1 of the action plan gets both an identified need and an existing program.
        await _Read<CommunityActionPlanViewModel>(_agencyToken, "UpdateCommunityActionPlanAnswer", ("reportId", _reportId), ("order", 1), ("identifiedNeed", "Jobs"), ("existingProgram", "Job club"));
        await _Read<CommunityActionPlanViewModel>(_agencyToken, "UpdateCommunityActionPlanQuestionAnswer", ("communityActionPlanQuestionId", _questionId), ("answer", "Surveys"));
        // 700 + 300 = 1000 matches the agency's share, so the budget saves.
        await _Budget("Salaries", 700);
        await _Budget("Travel", 300);
        // A target of 5 with an enrollment of 10 keeps the target no greater than the enrollment.
        await _Goal("Obtained a job1", 5, 10);
        // An amount for the only subcontractor lets that section save.
        await _Read<SubContractorsViewModel>(_agencyToken, "UpdateSubContractorAmount", ("reportId", _reportId), ("subContractorId", _subContractorId), ("amount", 250.5m));
        // The section name doubles as the assert message, so a failure names the section that did
        // not save.
        foreach (var section in new[] { "CommunityActionPlan", "Budget", "EnrollmentGoals", "SubContractors" })
            Assert.True((await _Save(section)).IsValid, section);
    }

    /// <summary>
    /// Reads this agency's alerts of one type straight from the store.
    /// </summary>
    private List<Alert> _Alerts(AlertType type) => _factory.WithContext(c => c.Alerts.Where(a => a.AgencyId == _agencyId && a.AlertType == (int)type).ToList());

    [Fact]
    public async Task AgencyCompletesEachSectionWhereTheCodeRefusesWhatDoesNotAddUp()
    {
        // Only existingProgram is sent, so row 1 lacks its identified need; the answers returned
        // list orders 1 and 2.
        var plan = await _Read<CommunityActionPlanViewModel>(_agencyToken, "UpdateCommunityActionPlanAnswer", ("reportId", _reportId), ("order", 1), ("existingProgram", "Job club"));
        Assert.Equal(new[] { 1, 2 }, plan.Answers.Select(a => a.Order));
        var save = await _Save("CommunityActionPlan");
        Assert.False(save.IsValid);
        Assert.Contains("Row 1: an Identified Need is required.", save.Messages);
        // The seeded question is still unanswered, which adds a second message.
        Assert.Contains(save.Messages, m => m.StartsWith("An answer is required"));
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(_agencyToken, "UpdateCommunityActionPlanQuestionAnswer", ("communityActionPlanQuestionId", _questionId), ("answer", new string('x', 21)))).StatusCode);
        var documents = await _Read<CommunityActionPlanDocumentsViewModel>(_agencyToken, "AddCommunityActionPlanDocument", ("documentId", _documentId), ("reportId", _reportId));
        Assert.Equal("needs.pdf", Assert.Single(documents.AssociatedDocuments).Filename);

        // 600 + 300 under Personnel gives 900 for Total Personnel and, with Travel unset, 900
        // overall, short of the 1000 share, so TotalMatches is false; "Other" also lacks its
        // description.
        await _Budget("Salaries", 600);
        var budget = await _Budget("Other", 300);
        Assert.Equal((900, 900, false), (budget.Items.Single(i => i.Text == "Total Personnel").Total, budget.Items.Single(i => i.IsFinalTotal).Total, budget.Allocations.Single().TotalMatches));
        Assert.True(budget.Items.Single(i => i.Text == "Other").MissingOtherText);
        save = await _Save("Budget");
        Assert.Equal(new[] { "The CSBG budget totals 900 but the allocation is 1,000.", "Other: a description is required." }, save.Messages);
        // Travel 100 raises the final total to 1000 while Total Personnel stays 900, and
        // "Supplies" supplies the missing description.
        await _Budget("Travel", 100);
        budget = await _Budget("Other", 300, "Supplies");
        Assert.Equal((900, 1000, true), (budget.Items.Single(i => i.Text == "Total Personnel").Total, budget.Items.Single(i => i.IsFinalTotal).Total, budget.Allocations.Single().TotalMatches));
        Assert.True((await _Save("Budget")).IsValid);

        // A target of 10 above an enrollment of 5 is stored but refused when the section is saved.
        await _Goal("Obtained a job1", 10, 5);
        save = await _Save("EnrollmentGoals");
        Assert.Equal("Obtained a job: The target cannot be greater than the enrollment.", Assert.Single(save.Messages));
        await _Goal("Obtained a job1", 5, 10);
        Assert.True((await _Save("EnrollmentGoals")).IsValid);

        // Saving before any amount is entered names the subcontractor that has none.
        Assert.Equal("Enter an amount for Builders.", Assert.Single((await _Save("SubContractors")).Messages));
        var subContractors = await _Read<SubContractorsViewModel>(_agencyToken, "UpdateSubContractorAmount", ("reportId", _reportId), ("subContractorId", _subContractorId), ("amount", 250.5m));
        Assert.Equal(250.5m, subContractors.Total);
        Assert.True((await _Save("SubContractors")).IsValid);
        // A later change leaves its section to be saved again.
        Assert.False((await _Budget("Travel", 50)).Status.BudgetComplete);
    }

    [Fact]
    public async Task AgencySubmitsTheCompletedPlanWhichThenShowsInFullAndReadOnly()
    {
        // Nothing is filled yet, so all four sections are incomplete and the submit call is
        // refused.
        var status = await _Read<WorkPlanStatusViewModel>(_agencyToken, "GetWorkPlanStatusViewModel", ("reportId", _reportId));
        Assert.Equal((false, 4), (status.SubmissionAvailable, status.IncompleteSections.Count));
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(_agencyToken, "SubmitWorkPlan", ("reportId", _reportId))).StatusCode);

        await _FillEverySection();
        status = await _Read<WorkPlanStatusViewModel>(_agencyToken, "GetWorkPlanStatusViewModel", ("reportId", _reportId));
        Assert.True(status.SubmissionAvailable && status.HasSubmitPermissions);
        Assert.Equal(HttpStatusCode.OK, (await _Post(_agencyToken, "SubmitWorkPlan", ("reportId", _reportId))).StatusCode);
        // Submission raises a single alert of this type for the agency, flagged for the program
        // specialist.
        Assert.True(Assert.Single(_Alerts(AlertType.MelbenexWorkPlanSubmitted)).IsProgramSpecialistAlert);

        // The administrator from the other agency reads the full plan by passing agencyId; each
        // value matches what _FillEverySection entered.
        var full = await _Read<FullWorkPlanViewModel>(_adminToken, "GetFullWorkPlanViewModel", ("reportId", _reportId), ("agencyId", _agencyId));
        Assert.Equal("Jobs", full.CommunityActionPlan.Answers[0].IdentifiedNeed);
        Assert.Equal(1000, full.Budget.Items.Single(i => i.IsFinalTotal).Total);
        Assert.Equal(10, full.EnrollmentGoals.Sections.Single().Questions.First().Enrollment);
        Assert.Equal("Builders", full.SubContractors.SubContractors.Single().Name);
        // After submission the plan shows read-only and the administrator is offered processing;
        // the agency's later budget edit is refused.
        Assert.True(full.CommunityActionPlan.Readonly && full.Budget.WorkPlanSendBackModel.CanProcess);
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(_agencyToken, "UpdateBudgetItem", ("budgetItemId", _items["Travel"]), ("workPlanAllocationId", _allocationId), ("answer", 1))).StatusCode);
    }

    [Fact]
    public async Task AdministratorSendsBackOneSectionAndProcessesTheResubmittedPlan()
    {
        await _FillEverySection();
        // The submission result is not checked here; the next call confirms the plan shows as
        // Submitted.
        await _Post(_agencyToken, "SubmitWorkPlan", ("reportId", _reportId));
        var review = await _Read<ReviewAgencyWorkPlansViewModel>(_adminToken, "GetReviewAgencyWorkPlansViewModel", ("reportId", _reportId));
        Assert.Equal("Submitted", Assert.Single(review.SubmittedWorkPlans, w => w.AgencyId == _agencyId).Status);
        // The agency user cannot add send-back comments to its own plan.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(_agencyToken, "AddBudgetComments", ("reportId", _reportId), ("agencyId", _agencyId), ("comments", "x"), ("allSectionsSentBack", false))).StatusCode);

        // allSectionsSentBack is false, so only the budget section carries comments.
        var sendBack = await _Read<WorkPlanSendBackViewModel>(_adminToken, "AddBudgetComments", ("reportId", _reportId), ("agencyId", _agencyId), ("comments", "Travel is too high"), ("allSectionsSentBack", false));
        Assert.False(sendBack.SendBackButtonDisabled);
        Assert.Equal(HttpStatusCode.OK, (await _Post(_adminToken, "SendBackWorkPlan", ("reportId", _reportId), ("agencyId", _agencyId))).StatusCode);
        // After the send-back only Budget is incomplete, its comments reach the agency, a returned
        // alert is raised and the submitted alert is marked worked.
        var status = await _Read<WorkPlanStatusViewModel>(_agencyToken, "GetWorkPlanStatusViewModel", ("reportId", _reportId));
        Assert.Equal("Budget", Assert.Single(status.IncompleteSections));
        Assert.Equal("Travel is too high", (await _Read<ReviewWorkPlanSendBacksViewModel>(_agencyToken, "GetReviewWorkPlanSendBacksViewModel", ("reportId", _reportId))).BudgetComments);
        Assert.Single(_Alerts(AlertType.AgencyWorkPlanReturned));
        Assert.True(_Alerts(AlertType.MelbenexWorkPlanSubmitted).Single().Worked);

        // Travel set back to 300 keeps the total at 1000, so the budget saves and the plan can be
        // resubmitted, which marks the returned alert worked.
        await _Budget("Travel", 300);
        Assert.True((await _Save("Budget")).IsValid);
        Assert.Equal(HttpStatusCode.OK, (await _Post(_agencyToken, "SubmitWorkPlan", ("reportId", _reportId))).StatusCode);
        Assert.True(_Alerts(AlertType.AgencyWorkPlanReturned).Single().Worked);
        // Processing returns the agency's name, and the review model then lists the plan as
        // processed with the processor's name.
        var processed = await _Read<WorkPlanProcessedViewModel>(_adminToken, "ProcessWorkPlan", ("reportId", _reportId), ("agencyId", _agencyId));
        Assert.StartsWith("Plan Agency", processed.AgencyName);
        review = await _Read<ReviewAgencyWorkPlansViewModel>(_adminToken, "GetReviewAgencyWorkPlansViewModel", ("reportId", _reportId));
        Assert.Equal("Test SystemAdministrator", Assert.Single(review.ProcessedWorkPlans, w => w.AgencyId == _agencyId).ProcessorName);
        Assert.All(_Alerts(AlertType.MelbenexWorkPlanSubmitted), a => Assert.True(a.Worked));
        // A processed plan can no longer be sent back.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(_adminToken, "SendBackWorkPlan", ("reportId", _reportId), ("agencyId", _agencyId))).StatusCode);
    }

    [Fact]
    public async Task AdministratorAddsMovesAndDeletesActionPlanQuestions()
    {
        // With no id a question is added and true returned; an id matching no question returns
        // false.
        Assert.True(await _Read<bool>(_adminToken, "SaveCommunityActionPlanQuestion", ("reportId", _reportId), ("text", "Who are your partners?")));
        Assert.False(await _Read<bool>(_adminToken, "SaveCommunityActionPlanQuestion", ("id", 99999), ("reportId", _reportId), ("text", "Gone")));
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(_agencyToken, "SaveCommunityActionPlanQuestion", ("reportId", _reportId), ("text", "Mine"))).StatusCode);
        // Reads the question texts in their displayed order.
        Func<Task<List<string>>> texts = async () => (await _Read<CommunityActionPlanViewModel>(_agencyToken, "GetCommunityActionPlanViewModel", ("reportId", _reportId))).Questions.Select(q => q.Text).ToList();
        // The added question comes last in order.
        var added = (await _Read<CommunityActionPlanViewModel>(_agencyToken, "GetCommunityActionPlanViewModel", ("reportId", _reportId))).Questions.Last().Id;

        // From the second position one move up succeeds; at the top a second move returns false
        // and the order stays swapped.
        Assert.True(await _Read<bool>(_adminToken, "MoveCommunityActionPlanQuestionUp", ("questionId", added)));
        Assert.False(await _Read<bool>(_adminToken, "MoveCommunityActionPlanQuestionUp", ("questionId", added)));
        Assert.Equal(new[] { "Who are your partners?", "How were needs assessed?" }, await texts());
        Assert.True(await _Read<bool>(_adminToken, "MoveCommunityActionPlanQuestionDown", ("questionId", added)));

        // Once answered, the seeded question is not deleted and a message explains why, while the
        // unanswered one is deleted, leaving only the seeded text.
        await _Read<CommunityActionPlanViewModel>(_agencyToken, "UpdateCommunityActionPlanQuestionAnswer", ("communityActionPlanQuestionId", _questionId), ("answer", "Surveys"));
        Assert.StartsWith("The question has been answered", await (await _Post(_adminToken, "DeleteCommmunityActionPlanQuestion", ("questionId", _questionId))).Content.ReadAsStringAsync());
        Assert.Equal("Question deleted.", await (await _Post(_adminToken, "DeleteCommmunityActionPlanQuestion", ("questionId", added))).Content.ReadAsStringAsync());
        Assert.Equal(new[] { "How were needs assessed?" }, await texts());
    }

    [Fact]
    public async Task EnrollmentGoalsAutoCalculateAndOfferAdditionalIndicators()
    {
        // Adds an auto-complete rule to the goal section: the right group adds "Obtained a job"
        // and "Kept a job" with Plus, and the left group holds "Employed in all", the row that
        // receives the result.
        _factory.WithContext(c =>
        {
            var right = new Group { GroupType = (int)GroupTypeEnum.Questions, ArithmeticOperator = (int)ArithmeticOperatorEnum.Plus };
            right.GroupItems2s.Add(new GroupItems2 { QuestionId = _goals["Obtained a job1"] });
            right.GroupItems2s.Add(new GroupItems2 { QuestionId = _goals["Kept a job2"] });
            var left = new Group { GroupType = (int)GroupTypeEnum.Questions };
            left.GroupItems2s.Add(new GroupItems2 { QuestionId = _goals["Employed in all3"] });
            c.AutoCompletes.Add(new AutoComplete { SectionId = _goalSectionId, LeftGroupNavigation = left, RightGroupNavigation = right });
            return c.SaveChanges();
        });
        // Targets 2 + 4 = 6 and enrollments 3 + 6 = 9 appear in "Employed in all", which is
        // flagged auto-calculated and refuses a direct update.
        await _Goal("Obtained a job1", 2, 3);
        var goals = await _Goal("Kept a job2", 4, 6);
        var all = goals.Sections.Single().Questions.Single(q => q.QuestionId == _goals["Employed in all3"]);
        Assert.Equal((true, 6, 9), (all.IsAutoCalculated, all.Target, all.Enrollment));
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(_agencyToken, "UpdateEnrollmentGoal", ("questionId", _goals["Employed in all3"]), ("target", 1), ("enrollment", 1))).StatusCode);

        // The "Other" rows stay hidden until requested; asking for additional indicators in this
        // section shows only order 4, the first of the two.
        Assert.DoesNotContain(goals.Sections.Single().Questions, q => q.IsVisibleAdditionalIndicator);
        goals = await _Read<EnrollmentGoalsViewModel>(_agencyToken, "GetEnrollmentGoalsViewModel", ("reportId", _reportId), ("addAdditionalIndicatorSectionId", _goalSectionId));
        Assert.Equal(new[] { 4 }, goals.Sections.Single().Questions.Where(q => q.IsVisibleAdditionalIndicator).Select(q => q.Order));
        // Goals for that row without otherText leave it visible but invalid, with a message asking
        // for a description.
        goals = await _Goal("Other4", 1, 2);
        var other = goals.Sections.Single().Questions.Single(q => q.Order == 4);
        Assert.Equal((true, false, "Describe the indicator."), (other.IsVisibleAdditionalIndicator, other.IsValid, other.ErrorMessage));
    }

    [Fact]
    public async Task OnlyPermittedUsersSeeOrChangeAPlan()
    {
        string suffix = Guid.NewGuid().ToString("N")[..6];
        // A plain user of the agency without WorkPlanReadAccess is refused the budget.
        var reader = _factory.AddUserWithLogin(_agencyId, UserTypeEnum.User, "reader" + suffix).Token;
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(reader, "GetBudgetViewModel", ("reportId", _reportId))).StatusCode);
        // With WorkPlanReadAccess set, the budget opens read-only and edits are still refused.
        _factory.WithContext(c => { c.Users.Single(u => u.UserName == "reader" + suffix).WorkPlanReadAccess = true; return c.SaveChanges(); });
        Assert.True((await _Read<BudgetViewModel>(reader, "GetBudgetViewModel", ("reportId", _reportId))).Readonly);
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(reader, "UpdateBudgetItem", ("budgetItemId", _items["Travel"]), ("workPlanAllocationId", _allocationId), ("answer", 1))).StatusCode);

        // A local administrator of another agency can neither read nor change this agency's
        // budget.
        var otherAgency = _factory.AddAgency("Other " + suffix).AgencyId;
        var outsider = _factory.AddUserWithLogin(otherAgency, UserTypeEnum.LocalAdministrator, "outsider" + suffix).Token;
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(outsider, "GetBudgetViewModel", ("reportId", _reportId), ("agencyId", _agencyId))).StatusCode);
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(outsider, "UpdateBudgetItem", ("budgetItemId", _items["Travel"]), ("workPlanAllocationId", _allocationId), ("answer", 1))).StatusCode);
        // The system administrator reads it read-only, and with nothing submitted cannot send it
        // back.
        var admin = await _Read<BudgetViewModel>(_adminToken, "GetBudgetViewModel", ("reportId", _reportId), ("agencyId", _agencyId));
        Assert.True(admin.Readonly && admin.WorkPlanSendBackModel.SystemAdmin && !admin.WorkPlanSendBackModel.CanSendBack);

        // A contract that ended yesterday makes the plan read-only and gives the expired reason
        // for submission being unavailable.
        _factory.WithContext(c => { c.WorkPlanContractInfos.Add(new WorkPlanContractInfo { AgencyId = _agencyId, ReportId = _reportId, ContractNumber = "C-1", ContractEndDate = DateTime.Today.AddDays(-1) }); return c.SaveChanges(); });
        var plan = await _Read<CommunityActionPlanViewModel>(_agencyToken, "GetCommunityActionPlanViewModel", ("reportId", _reportId));
        Assert.True(plan.ContractExpired && plan.Readonly);
        Assert.Equal("The contract for this Work Plan has expired.", plan.Status.SubmissionUnavailableReason);
    }

    [Fact]
    public async Task EsaBudgetListsTheAllocationsAndTheirTotal()
    {
        // 700 goes against the seeded CSBG allocation.
        await _Budget("Salaries", 700);
        _factory.WithContext(c =>
        {
            // A second released allocation, answered with 50 directly in the store, adds a column
            // to the ESA view.
            var second = new WorkPlanAllocation { ReportId = _reportId, Title = "Supplement", Amount = 100, ReleasedToAgencies = true };
            second.WorkPlanAllocationAgencyAmounts.Add(new WorkPlanAllocationAgencyAmount { AgencyId = _agencyId, Amount = 100 });
            c.WorkPlanAllocations.Add(second);
            c.SaveChanges();
            c.BudgetAnswers.Add(new BudgetAnswer { AgencyId = _agencyId, WorkPlanAllocationId = second.Id, BudgetItemId = _items["Salaries"], Answer = 50, OtherText = "" });
            return c.SaveChanges();
        });
        var esa = await _Read<EsaBudgetViewModel>(_agencyToken, "GetEsaBudgetViewModel", ("workPlanReportId", _reportId));
        // One column per allocation by title plus a total, so Salaries, shown by its ESA text,
        // reads 700, 50 and 700 + 50 = 750; the header row carries no values.
        Assert.Equal(new[] { "CSBG", "Supplement", "Total" }, esa.ValueColumnHeaders);
        Assert.Equal(new[] { 700, 50, 750 }, esa.Items.Single(i => i.Text == "ESA Salaries").Values);
        Assert.Empty(esa.Items.Single(i => i.IsHeader).Values);
    }

    [Fact]
    public async Task MaintenanceScriptsRepairSubmissionsAndCopyLastYearsContent()
    {
        int nextReportId = _factory.WithContext(c =>
        {
            // The next year's report points back through PreviousReportId and has a copy of the
            // question without a character limit.
            var next = new Report { Name = "2026", StartDate = new DateTime(2026, 1, 1), WorkTypeId = (int)WorkTypeEnum.CSBG, CurrentQuarter = 1, PreviousReportId = _reportId };
            c.Reports.Add(next);
            c.SaveChanges();
            c.CommunityActionPlanQuestions.Add(new CommunityActionPlanQuestion { ReportId = next.ReportId, Text = "How were needs assessed?", Order = 1 });
            // Three submissions for the agency: one Submitted and one NotStarted for the report,
            // and one tied only to the allocation with status 0.
            c.WorkPlanSubmissions.AddRange(
                new WorkPlanSubmission { AgencyId = _agencyId, ReportId = _reportId, Status = (int)WorkPlanStatus.Submitted, SubmissionDate = DateTime.Now },
                new WorkPlanSubmission { AgencyId = _agencyId, ReportId = _reportId, Status = (int)WorkPlanStatus.NotStarted },
                new WorkPlanSubmission { AgencyId = _agencyId, WorkPlanAllocationId = _allocationId, Status = 0 });
            c.SaveChanges();
            return next.ReportId;
        });
        // The repair is refused to the agency user.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(_agencyToken, "FixWorkPlanSubmissions")).StatusCode);
        // After the administrator's repair the message counts one fixed and two duplicates
        // removed, and the agency is left with a single submission, the Submitted one.
        Assert.Equal("1 work plan submissions fixed, 2 duplicates removed.", await (await _Post(_adminToken, "FixWorkPlanSubmissions")).Content.ReadAsStringAsync());
        var left = Assert.Single(_factory.WithContext(c => c.WorkPlanSubmissions.Where(s => s.AgencyId == _agencyId).ToList()));
        Assert.Equal((int)WorkPlanStatus.Submitted, left.Status);

        // Afterwards the next report has the previous report's budget items in the same order, and
        // its matching question carries the limit of 20.
        Assert.True(await _Read<bool>(_adminToken, "InsertNewWorkPlanBudgetItems"));
        Assert.True(await _Read<bool>(_adminToken, "UpdateCommunityActionPlanCharacterLimits"));
        _factory.WithContext(c =>
        {
            Assert.Equal(new[] { "Personnel", "Salaries", "Other", "Total Personnel", "Travel", "Total" }, c.BudgetItems.Where(i => i.ReportId == nextReportId).OrderBy(i => i.Order).Select(i => i.Text));
            Assert.Equal(20, c.CommunityActionPlanQuestions.Single(q => q.ReportId == nextReportId).CharacterLimit);
            return 0;
        });
    }

    [Fact]
    public async Task ChangedSubcontractorsReachTheOpenPlan()
    {
        await _FillEverySection();
        _factory.WithContext(c =>
        {
            // Renames the seeded subcontractor and adds a second one for the same agency and work
            // type.
            c.AgencySubContractors.Single(s => s.Id == _subContractorId).Name = "Builders Inc";
            c.AgencySubContractors.Add(new AgencySubContractor { AgencyId = _agencyId, WorkTypeId = (int)WorkTypeEnum.CSBG, Name = "Roofers" });
            c.SaveChanges();
            // The subcontractor pages call this after a change; no route of its own.
            using var scope = _factory.Services.CreateScope();
            return scope.ServiceProvider.GetRequiredService<COPOSWeb.Repository.Interface.IWorkPlanService>().UpdateQuestionnaireAndWorkPlanSubcontractors(_agencyId, (int)WorkTypeEnum.CSBG);
        });
        // The saved subcontractor section becomes incomplete again, and its stored amount row
        // takes the new name.
        var status = await _Read<WorkPlanStatusViewModel>(_agencyToken, "GetWorkPlanStatusViewModel", ("reportId", _reportId));
        Assert.Equal("Subcontractors", Assert.Single(status.IncompleteSections));
        Assert.Equal("Builders Inc", _factory.WithContext(c => c.AgencySubContractorAmounts.Single(a => a.SubContractorId == _subContractorId).Name));
    }
}

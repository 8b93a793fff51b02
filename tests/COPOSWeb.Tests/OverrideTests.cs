/*
 * Tests the agency override of a submitted quarter end to end through the API: starting, changing
 * answers, reverting, justifying, submitting, state office send-back, approval and discarding.
 * Each test seeds its own report through _AddSubmittedQuarter, which writes entities straight
 * through the EF context and returns their ids with an executive director's client. _Post wraps
 * _Send and demands HTTP 200, while _Send is used directly where an error is expected. _Answer
 * reads the stored Answer row, so a test can compare the submitted value in TypeInt with the
 * override value in OverrideTypeInt.
 */
using System.Net;
using System.Text.Json.Nodes;
using COPOSWeb.Enums;
using COPOSWeb.Repository;

namespace COPOSWeb.Tests;

public class OverrideTests : IClassFixture<CoposFactory>
{
    private readonly CoposFactory _factory;

    public OverrideTests(CoposFactory factory) => _factory = factory;

    /// <summary>
    /// Ids of the seeded report, agency, both questions and the single heading, plus the director's
    /// login token and an HTTP client for that token.
    /// </summary>
    private record Submitted(int ReportId, int AgencyId, int FirstQuestionId, int SecondQuestionId, int HeadingId, Guid Token, HttpClient Client);

    /// <summary>
    /// A report in its first quarter with one section of two questions and a first-quarter
    /// column, whose answers (10 and 20) an agency has submitted; its executive director's client.
    /// </summary>
    private Submitted _AddSubmittedQuarter(string agencyName, Action<COPOSWebContext, Agency, Section, Heading>? addToSection = null) => _factory.WithContext(c =>
    {
        var agency = _factory.AddAgency(agencyName);
        // CurrentQuarter is 1 and QuarterlyReport is true, matching the Quarter1Submitted row
        // added below.
        var report = new Report { Name = agencyName + " Report", StartDate = new DateTime(2025, 1, 1), EndDate = new DateTime(2025, 12, 31), CurrentQuarter = 1, WorkTypeId = 1, QuarterlyReport = true };
        var section = new Section { Part = new Part { Report = report, Ptext = "Module 2", LinkName = "Module 2", LinkOrder = 1 }, Sname = "Services", Sorder = 1, SectionType = (int)SectionTypeEnum.Matrix };
        var first = new Question { Section = section, Qtext = "Meals served", Qorder = 1 };
        var second = new Question { Section = section, Qtext = "Rides given", Qorder = 2 };
        var heading = new Heading { Section = section, Htext = "Q1 Count", QuestionType = (int)QuestionTypeEnum.First, AnswerTypeId = (int)AnswerTypeEnum.Integer, Horder = 1 };
        c.AddRange(report, section, first, second, heading);
        // This first save gives the report, questions and heading their generated ids, which the
        // Answer rows below reference by value.
        c.SaveChanges();
        c.Answers.AddRange(new Answer { AgencyId = agency.AgencyId, ReportId = report.ReportId, QuestionId = first.QuestionId, HeadingId = heading.HeadingId, TypeInt = 10 },
            new Answer { AgencyId = agency.AgencyId, ReportId = report.ReportId, QuestionId = second.QuestionId, HeadingId = heading.HeadingId, TypeInt = 20 });
        // The hook runs after the base answers are added but before the final save, so it shares
        // this context; a caller that needs generated ids must save first, as the total test does.
        addToSection?.Invoke(c, agency, section, heading);
        // The submission is dated yesterday, so the approval test can see it being stamped again
        // with the current time.
        c.Quarter1Submitteds.Add(new Quarter1Submitted { AgencyId = agency.AgencyId, ReportId = report.ReportId, Date = DateTime.Now.AddDays(-1) });
        c.SaveChanges();
        // The login name comes from the agency name with its spaces removed, for example
        // "OverrideAgencyDirector".
        var (_, token) = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.ExecutiveDirector, agencyName.Replace(" ", "") + "Director");
        return new Submitted(report.ReportId, agency.AgencyId, first.QuestionId, second.QuestionId, heading.HeadingId, token, _factory.ClientFor(token));
    });

    private static Task<HttpResponseMessage> _Send(HttpClient client, string route, params (string Key, object Value)[] form) =>
        client.PostAsync("/api/" + route, new FormUrlEncodedContent(form.Select(f => new KeyValuePair<string, string>(f.Key, f.Value.ToString()!))));

    private static async Task<JsonNode> _Post(HttpClient client, string route, params (string Key, object Value)[] form)
    {
        var response = await _Send(client, route, form);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var text = await response.Content.ReadAsStringAsync();
        // An empty body becomes an empty JsonObject, so actions that return nothing can still be
        // awaited through this helper.
        return text == "" ? new JsonObject() : JsonNode.Parse(text)!;
    }

    private static Task<JsonNode> _SaveAnswer(Submitted s, int questionId, string answer) =>
        _Post(s.Client, "ReportSection/SaveSectionAnswer", ("saveSectionAnswer[questionId]", questionId), ("saveSectionAnswer[headingId]", s.HeadingId), ("saveSectionAnswer[answer]", answer), ("userLoginGuid", s.Token));

    private int? _Answer(Submitted s, int questionId, bool overrideValue) => _factory.WithContext(c =>
    {
        // Single holds because each question has one answer for the agency, since the section has
        // only one heading.
        var answer = c.Answers.Single(a => a.AgencyId == s.AgencyId && a.QuestionId == questionId);
        // OverrideTypeInt is null when the question has no pending override change.
        return overrideValue ? answer.OverrideTypeInt : answer.TypeInt;
    });

    [Fact]
    public async Task AgencyOverridesASubmittedQuarterAndTheStateOfficeApprovesIt()
    {
        var s = _AddSubmittedQuarter("Override Agency");
        var report = ("reportId", (object)s.ReportId);
        // A submitted quarter with no override yet must offer to start one.
        Assert.True((bool)(await _Post(s.Client, "Overrides/GetOverrideViewModel", report))["canStartOverride"]!);
        Assert.True((bool)(await _Post(s.Client, "Overrides/StartOverride", report))["hasActiveOverride"]!);

        await _SaveAnswer(s, s.FirstQuestionId, "12");
        await _SaveAnswer(s, s.SecondQuestionId, "25");
        // The submitted 10 stays in TypeInt while the change to 12 is kept apart as the override
        // value.
        Assert.Equal((10, 12), (_Answer(s, s.FirstQuestionId, false)!.Value, _Answer(s, s.FirstQuestionId, true)!.Value));
        // Reverting the second question's change leaves only "Meals served" among the changed
        // items and clears that question's override value.
        var model = await _Post(s.Client, "Overrides/RevertChanges", report, ("revertOverrideChangeDTOs[0][changedAnswerQuestionId]", s.SecondQuestionId), ("revertOverrideChangeDTOs[0][changedAnswerHeadingId]", s.HeadingId));
        Assert.Equal("Meals served", (string)model["items"]!.AsArray().Single()!["itemName"]!);
        Assert.Null(_Answer(s, s.SecondQuestionId, true));

        model = await _Post(s.Client, "Overrides/SubmitOverride", report);
        // A missing justification makes submission fail with a reason in the model, not with an
        // HTTP error.
        Assert.Equal("Enter a justification for the override.", (string)model["overrideSubmissionFailedReasons"]![0]!);
        await _Post(s.Client, "Overrides/SaveOverrideJustification", report, ("justification", "Meals were undercounted."));
        Assert.True((bool)(await _Post(s.Client, "Overrides/SubmitOverride", report))["hasPendingOverride"]!);

        var state = _factory.AddAgency("Override State Office");
        var (_, adminToken) = _factory.AddUserWithLogin(state.AgencyId, UserTypeEnum.SystemAdministrator, "overrideadmin");
        var admin = _factory.ClientFor(adminToken);
        // Submitting raised an alert of this type for the agency, flagged for the program
        // specialist.
        var alert = _factory.WithContext(c => c.Alerts.Single(a => a.AgencyId == s.AgencyId && a.AlertType == (int)AlertType.MelbenexOverrideRecieved));
        Assert.True(alert.IsProgramSpecialistAlert);
        var review = await _Post(admin, "Overrides/GetReviewOverrideViewModel", report, ("agencyId", s.AgencyId));
        Assert.Equal(s.AgencyId, (int)review["agenciesWithPendingOverrides"]![0]!["agencyId"]!);
        // The review shows the submitted value 10 as current while the override is pending.
        Assert.Equal("10", (string)review["selectedAgencyPendingOverride"]!["items"]![0]!["changes"]![0]!["currentValue"]!);

        // Send-back takes three steps: add the item for the first question, attach a note to it,
        // then send the override back with a message.
        var item = ("addSendBackItem[questionId]", (object)s.FirstQuestionId);
        await _Post(admin, "Overrides/AddSendBackItem", item, ("addSendBackItem[agencyId]", s.AgencyId), ("addSendBackItem[reportId]", s.ReportId));
        await _Post(admin, "Overrides/SaveSendBackItemMelbenexNote", ("saveSendBackItemMelbenexNote[questionId]", s.FirstQuestionId), ("saveSendBackItemMelbenexNote[agencyId]", s.AgencyId), ("saveSendBackItemMelbenexNote[melbenexNote]", "Show the meal log."));
        await _Post(admin, "Overrides/SendBackOverride", ("sendBackOverride[agencyId]", s.AgencyId), ("sendBackOverride[reportId]", s.ReportId), ("sendBackOverride[message]", "See the note."));

        model = await _Post(s.Client, "Overrides/GetOverrideViewModel", report);
        Assert.Equal("Show the meal log.", (string)model["items"]![0]!["melbenexNote"]!);
        model = await _Post(s.Client, "Overrides/SubmitOverride", report);
        // After a send-back, submission is refused until every sent-back item has a new answer;
        // changing the first question to 13 meets that.
        Assert.Equal("Update the answers of every item the State Office sent back.", (string)model["overrideSubmissionFailedReasons"]![0]!);
        await _SaveAnswer(s, s.FirstQuestionId, "13");
        Assert.True((bool)(await _Post(s.Client, "Overrides/SubmitOverride", report))["hasPendingOverride"]!);

        review = await _Post(admin, "Overrides/ApproveOverride", ("approveOverride[agencyId]", s.AgencyId), ("approveOverride[reportId]", s.ReportId));
        Assert.Equal("The override was approved.", (string)review["successMessage"]!);
        // Approval moves the override 13 into TypeInt and clears the override value; the second
        // question, whose change was reverted earlier, keeps 20.
        Assert.Equal((13, null), (_Answer(s, s.FirstQuestionId, false), _Answer(s, s.FirstQuestionId, true)));
        Assert.Equal(20, _Answer(s, s.SecondQuestionId, false));
        var approved = await _Post(admin, "Overrides/GetApprovedOverridesViewModel", report);
        var change = approved["overrides"]![0]!["historyChanges"]!.AsArray().Single()!;
        // The history names the item as "question: heading" and gives the old and the new value.
        Assert.Equal(("Meals served: Q1 Count", "10", "13"), ((string)change["itemName"]!, (string)change["currentValue"]!, (string)change["overrideValue"]!));
        // Approval stamps the quarter's submission date again, moving it from yesterday into the
        // last hour.
        Assert.True(_factory.WithContext(c => c.Quarter1Submitteds.Single(q => q.AgencyId == s.AgencyId && q.ReportId == s.ReportId).Date > DateTime.Now.AddHours(-1)));
    }

    [Fact]
    public async Task RevertingAChangeComputesTheAutoCompletedTotalAgain()
    {
        // Captured by the seeding lambda and set there once the total question has an id.
        var totalId = 0;
        var s = _AddSubmittedQuarter("Total Agency", (c, agency, section, heading) =>
        {
            var total = new Question { Section = section, Qtext = "Total", Qorder = 3 };
            c.Add(total);
            c.SaveChanges();
            // Builds a question group from the questions' ids, with an optional arithmetic
            // operator joining them.
            Group Questions(ArithmeticOperatorEnum? op, params Question[] questions) => new() { GroupType = (int)GroupTypeEnum.Questions, ArithmeticOperator = (int?)op, GroupItems2s = questions.Select(q => new GroupItems2 { QuestionId = q.QuestionId }).ToList() };
            // The auto-complete rule makes Total equal to the sum of the section's other
            // questions; the Where keeps Total out of its own sum.
            c.AutoCompletes.Add(new AutoComplete { Section = section, Operator = (int)ComparisonOperator.EqualTo, LeftGroupNavigation = Questions(null, total),
                RightGroupNavigation = Questions(ArithmeticOperatorEnum.Plus, section.Questions.Where(q => q != total).ToArray()) });
            // Total is seeded as 30 = 10 + 20, matching the rule, and the assignment inside the
            // initializer sets totalId.
            c.Answers.Add(new Answer { AgencyId = agency.AgencyId, ReportId = (int)section.Part!.ReportId!, QuestionId = totalId = total.QuestionId, HeadingId = heading.HeadingId, TypeInt = 30 });
        });
        await _Post(s.Client, "Overrides/StartOverride", ("reportId", s.ReportId));
        await _SaveAnswer(s, s.FirstQuestionId, "12");
        await _SaveAnswer(s, s.SecondQuestionId, "25");
        // The override total is recomputed from the changed answers: 12 + 25 = 37.
        Assert.Equal(37, _Answer(s, totalId, true));
        await _Post(s.Client, "Overrides/RevertChanges", ("reportId", s.ReportId), ("revertOverrideChangeDTOs[0][changedAnswerQuestionId]", s.FirstQuestionId), ("revertOverrideChangeDTOs[0][changedAnswerHeadingId]", s.HeadingId));
        // Reverting the first question recomputes the override total as 10 + 25 = 35, while the
        // submitted total stays 30.
        Assert.Equal((30, 35), (_Answer(s, totalId, false)!.Value, _Answer(s, totalId, true)!.Value));
    }

    [Fact]
    public async Task OnlyTheStateOfficeReviewsAndADiscardRestoresTheAnswers()
    {
        var s = _AddSubmittedQuarter("Refused Agency");
        var report = ("reportId", (object)s.ReportId);
        await _Post(s.Client, "Overrides/StartOverride", report);
        await _SaveAnswer(s, s.FirstQuestionId, "11");
        await _Post(s.Client, "Overrides/SaveOverrideJustification", report, ("justification", "Typo."));
        await _Post(s.Client, "Overrides/SubmitOverride", report);

        // An executive director may not approve, so the call fails with 500 and an "Invalid
        // Permissions" body, and the answers are unchanged.
        var refused = await _Send(s.Client, "Overrides/ApproveOverride", ("approveOverride[agencyId]", s.AgencyId), ("approveOverride[reportId]", s.ReportId));
        Assert.Equal(HttpStatusCode.InternalServerError, refused.StatusCode);
        Assert.Contains("Invalid Permissions", await refused.Content.ReadAsStringAsync());
        Assert.Equal((10, 11), (_Answer(s, s.FirstQuestionId, false)!.Value, _Answer(s, s.FirstQuestionId, true)!.Value));
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Send(s.Client, "Overrides/GetReviewOverrideViewModel", report)).StatusCode);
        // A pending override can't be discarded or started again; the agency's answers stay closed.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Send(s.Client, "Overrides/DiscardOverride", report)).StatusCode);
        // Saving an answer still returns 200, but the refusal arrives as a message in the result.
        Assert.Equal("This answer can't be changed.", (string)(await _SaveAnswer(s, s.FirstQuestionId, "12"))["messages"]![0]!);

        // A second agency tests the discard path on an override that is still active, not
        // submitted.
        var other = _AddSubmittedQuarter("Discarding Agency");
        await _Post(other.Client, "Overrides/StartOverride", ("reportId", other.ReportId));
        await _SaveAnswer(other, other.SecondQuestionId, "21");
        var model = await _Post(other.Client, "Overrides/DiscardOverride", ("reportId", other.ReportId));
        Assert.True((bool)model["canStartOverride"]!);
        // Discarding clears the override value, keeps the submitted 20 and allows a new override
        // to be started.
        Assert.Equal((20, null), (_Answer(other, other.SecondQuestionId, false), _Answer(other, other.SecondQuestionId, true)));
    }
}

/*
 * Drives the content-management API as a system administrator to build and reshape a report's
 * parts, sections, questions and headings, and to read a section's rule views. Each test adds its
 * own report with _AddReport and seeds rows straight through the factory's context wherever the
 * API is not what is under test. Edits go out through _Post or _Edit, both of which append the
 * administrator's userLoginGuid. _Edit requires success and returns the refreshed
 * ContentManagementViewModel, so each step is asserted from the model. Refusals are checked as
 * status codes through _Post, and lasting effects such as cascaded deletes are read back from the
 * database.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using COPOSWeb.Repository.ViewModel.ContentManagement;

namespace COPOSWeb.Tests;

public class ContentManagementTests : IClassFixture<CoposFactory>
{
    private readonly CoposFactory _factory;
    /// <summary>
    /// Token of a system administrator in a fresh agency; every form _Post sends carries it.
    /// </summary>
    private readonly Guid _admin;
    private readonly HttpClient _client;

    public ContentManagementTests(CoposFactory factory)
    {
        _factory = factory;
        var agency = factory.AddAgency();
        _admin = factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.SystemAdministrator, "admin" + Guid.NewGuid().ToString("N")[..6]).Token;
        _client = factory.ClientFor(_admin);
    }

    /// <summary>
    /// Each test gets a report of its own with a random name, so parts and rules from other tests
    /// sharing the factory never show up in its model.
    /// </summary>
    private int _AddReport() => _factory.WithContext(c =>
    {
        var report = new Report { Name = "Report " + Guid.NewGuid().ToString("N")[..6], WorkTypeId = (int)WorkTypeEnum.CSBG };
        c.Reports.Add(report);
        c.SaveChanges();
        return report.ReportId;
    });

    /// <summary>
    /// Every field value passes through Convert.ToString, so ints and enums go out as text and a
    /// null as an empty string; the administrator's login is appended last.
    /// </summary>
    private async Task<HttpResponseMessage> _Post(string action, params (string Key, object? Value)[] fields) =>
        await _client.PostAsync("/api/ContentManagement/" + action, new FormUrlEncodedContent(
            fields.Select(f => new KeyValuePair<string, string>(f.Key, Convert.ToString(f.Value) ?? "")).Append(new("userLoginGuid", _admin.ToString()))));

    private async Task<ContentManagementViewModel> _Edit(string action, params (string, object?)[] fields)
    {
        var response = await _Post(action, fields);
        // The response body is the assertion message, so a failing edit shows the server's error
        // text.
        Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
        return (await response.Content.ReadFromJsonAsync<ContentManagementViewModel>())!;
    }

    [Fact]
    public async Task AdministratorAddsMovesAndDeletesPartsSectionsQuestionsAndHeadings()
    {
        int reportId = _AddReport();
        // The first part of a new report; Assert.Single also proves the report held nothing else.
        var model = await _Edit("SavePart", ("ReportId", reportId), ("Ptext", "Part A"), ("LinkName", "A"));
        int partId = Assert.Single(model.Parts).PartId;
        model = await _Edit("SaveSection", ("PartId", partId), ("Sname", "Services"), ("LinkName", "Services"), ("SectionTypeId", (int)SectionTypeEnum.Matrix));
        int sectionId = Assert.Single(model.Parts[0].Sections).SectionId;
        await _Edit("SaveQuestion", ("SectionId", sectionId), ("Qtext", "Q1"));
        model = await _Edit("SaveQuestion", ("SectionId", sectionId), ("Qtext", "Q2"));
        // The ids come in the model's order, Q1 then Q2. The later steps rely on this: deleting
        // questionIds[0] must leave Q2.
        var questionIds = model.Parts[0].Sections[0].Questions.Select(q => q.QuestionId).ToList();
        // The new heading enables only the first question, so the second has it disabled.
        model = await _Edit("SaveHeading", ("SectionId", sectionId), ("Htext", "Served"), ("QuestionTypeId", 5), ("AnswerTypeId", 2), ("EnabledQuestionIds", questionIds[0]));
        var section = model.Parts[0].Sections[0];
        int headingId = Assert.Single(section.Headings).HeadingId;
        // The enabling is checked from both sides: the question lists the heading, and the heading
        // lists the question.
        Assert.Equal(new[] { headingId }, section.Questions[0].EnabledHeadingIds);
        Assert.Empty(section.Questions[1].EnabledHeadingIds);
        Assert.Equal(new[] { questionIds[0] }, section.Headings[0].EnabledQuestionIds);
        Assert.True(model.ContentChangesAllowed);
        Assert.Contains(model.SectionTypes, t => t.SectionTypeName == "Matrix");

        // Moving Q2 up swaps it with Q1 and rewrites Qorder to 1 and 2.
        model = await _Edit("MoveQuestion", ("questionId", questionIds[1]), ("direction", "up"));
        Assert.Equal(new[] { "Q2", "Q1" }, model.Parts[0].Sections[0].Questions.Select(q => q.Qtext));
        Assert.Equal(new int?[] { 1, 2 }, model.Parts[0].Sections[0].Questions.Select(q => q.Qorder));

        model = await _Edit("DeleteHeading", ("headingId", headingId));
        Assert.Empty(model.Parts[0].Sections[0].Headings);
        // Deleting the heading must also remove the disabled cell that kept it off for Q2.
        Assert.Equal(0, _factory.WithContext(c => c.DisabledCells.Count(d => d.HeadingId == headingId)));
        model = await _Edit("DeleteQuestion", ("questionId", questionIds[0]));
        Assert.Equal("Q2", Assert.Single(model.Parts[0].Sections[0].Questions).Qtext);
        // Deleting the part takes its section and that section's remaining question with it, as
        // the database check below confirms.
        model = await _Edit("DeletePart", ("partId", partId));
        Assert.Empty(model.Parts);
        Assert.False(_factory.WithContext(c => c.Sections.Any(s => s.SectionId == sectionId) || c.Questions.Any(q => q.SectionId == sectionId)));
    }

    [Fact]
    public async Task MovesSwapWithTheNeighbourAndStopAtTheEnds()
    {
        int reportId = _AddReport();
        // Orders with a gap and a missing value are numbered again by the move.
        var partIds = _factory.WithContext(c =>
        {
            // A has order 5, B none and C 2. The expected C, A, B after moving C up means C starts
            // first and the move stops at the top end.
            var parts = new[] { new Part { ReportId = reportId, Ptext = "A", LinkName = "A", LinkOrder = 5 }, new Part { ReportId = reportId, Ptext = "B", LinkName = "B" }, new Part { ReportId = reportId, Ptext = "C", LinkName = "C", LinkOrder = 2 } };
            c.Parts.AddRange(parts);
            c.SaveChanges();
            return parts.Select(p => p.PartId).ToArray();
        });
        // Direction is matched without regard to case: "Up", "down" and "up" all work.
        var model = await _Edit("MovePart", ("partId", partIds[2]), ("direction", "Up"));
        Assert.Equal(new[] { "C", "A", "B" }, model.Parts.Select(p => p.Ptext));
        // B is last, so moving it down changes nothing. The orders still come back renumbered 1,
        // 2, 3 in place of 2, 5 and none.
        model = await _Edit("MovePart", ("partId", partIds[1]), ("direction", "down"));
        Assert.Equal(new[] { "C", "A", "B" }, model.Parts.Select(p => p.Ptext));
        Assert.Equal(new int?[] { 1, 2, 3 }, model.Parts.Select(p => p.LinkOrder));
        // Moving B up swaps it with its neighbour A, giving C, B, A.
        model = await _Edit("MovePart", ("partId", partIds[1]), ("direction", "up"));
        Assert.Equal(new[] { "C", "B", "A" }, model.Parts.Select(p => p.Ptext));
        // An unknown direction is refused with a server error rather than ignored.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post("MovePart", ("partId", partIds[1]), ("direction", "sideways"))).StatusCode);
    }

    [Fact]
    public async Task OnlyAnAdministratorChangesContentAndOnlyBeforeAnyAnswer()
    {
        int reportId = _AddReport();
        // Navigation properties link the part, section, question and heading, so one SaveChanges
        // fills all their keys.
        var (agencyId, questionId, headingId, partId) = _factory.WithContext(c =>
        {
            var part = new Part { ReportId = reportId, Ptext = "A", LinkName = "A", LinkOrder = 1 };
            var section = new Section { Part = part, Sname = "S" };
            var question = new Question { Section = section, Qtext = "Q" };
            var heading = new Heading { Section = section, Htext = "H" };
            c.AddRange(part, section, question, heading);
            c.SaveChanges();
            // The first agency found serves both as the plain user's agency and as the answer's
            // AgencyId.
            return (c.Agencies.First().AgencyId, question.QuestionId, heading.HeadingId, part.PartId);
        });
        // A plain user. The requests below are built by hand because _Post would send the
        // administrator's login instead.
        var user = _factory.AddUserWithLogin(agencyId, UserTypeEnum.User, "user" + Guid.NewGuid().ToString("N")[..6]).Token;
        var model = await _factory.ClientFor(user).GetFromJsonAsync<ContentManagementViewModel>($"/api/ContentManagement/GetContentManagementViewModel?reportId={reportId}&matrixSectionsOnly=false&userLoginGuid={user}");
        Assert.False(model!.ContentChangesAllowed);
        var response = await _factory.ClientFor(user).PostAsync("/api/ContentManagement/DeletePart", new FormUrlEncodedContent(new Dictionary<string, string> { ["partId"] = partId.ToString(), ["userLoginGuid"] = user.ToString() }));
        // The plain user's delete fails with a server error.
        Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);

        _factory.WithContext(c =>
        {
            // One answer to the question is enough to lock the report's content, for the
            // administrator too.
            c.Answers.Add(new Answer { ReportId = reportId, AgencyId = agencyId, QuestionId = questionId, HeadingId = headingId, TypeInt = 3 });
            return c.SaveChanges();
        });
        // Deleting the answered question and adding a new section to its part are both refused.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post("DeleteQuestion", ("questionId", questionId))).StatusCode);
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post("SaveSection", ("PartId", partId), ("Sname", "New"))).StatusCode);
        model = await _client.GetFromJsonAsync<ContentManagementViewModel>($"/api/ContentManagement/GetContentManagementViewModel?reportId={reportId}&matrixSectionsOnly=false&userLoginGuid={_admin}");
        Assert.False(model!.ContentChangesAllowed);
        // The refused delete left both the question and its answer in place.
        Assert.True(_factory.WithContext(c => c.Questions.Any(q => q.QuestionId == questionId) && c.Answers.Any(a => a.QuestionId == questionId)));
    }

    [Fact]
    public async Task RuleViewsListTheSectionsRulesAsThePagesReadThem()
    {
        int reportId = _AddReport();
        int lastReportId = _AddReport();
        // Seeds two sections in one part of this report, plus a section in the second report that
        // stands for last year. The first section gets an auto-complete rule, a validator, two
        // validation warnings and a year-to-year map; the second gets only an auto-complete rule
        // with empty groups.
        var (sectionId, otherSectionId) = _factory.WithContext(c =>
        {
            var part = new Part { ReportId = reportId, Ptext = "A", LinkName = "A", LinkOrder = 1 };
            var section = new Section { Part = part, Sname = "Employment", LinkName = "Jobs", Sorder = 1 };
            var other = new Section { Part = part, Sname = "Housing", LinkName = "Homes", Sorder = 2 };
            var q1 = new Question { Section = section, Qtext = "Obtained a job" };
            var q2 = new Question { Section = section, Qtext = "Kept a job" };
            var total = new Heading { Section = section, Htext = "Total" };
            var variance = new Heading { Section = section, Htext = "Variance", HeadingTypeId = (int)HeadingTypeEnum.YearToYearVariance, Required = true };
            var lastQuestion = new Question { Section = new Section { Part = new Part { ReportId = lastReportId, Ptext = "P", LinkName = "P" }, Sname = "Old" }, Qtext = "Obtained a job (last year)" };
            var lastHeading = new Heading { Section = lastQuestion.Section, Htext = "Total last year" };
            var otherQuestion = new Question { Section = other, Qtext = "Housed" };
            c.AddRange(part, section, other, q1, q2, total, variance, lastQuestion, lastHeading, otherQuestion);
            c.SaveChanges();
            // The groups are built after the first SaveChanges because their items need the
            // question and heading ids.
            var left = new Group { GroupType = (int)GroupTypeEnum.Advanced, GroupItems2s = { new GroupItems2 { QuestionId = q1.QuestionId, HeadingId = total.HeadingId } } };
            var right = new Group { GroupType = (int)GroupTypeEnum.Questions, ArithmeticOperator = (int)ArithmeticOperatorEnum.Plus, GroupItems2s = { new GroupItems2 { QuestionId = q1.QuestionId }, new GroupItems2 { QuestionId = q2.QuestionId } } };
            c.AutoCompletes.Add(new AutoComplete { SectionId = section.SectionId, LeftGroupNavigation = left, RightGroupNavigation = right, Corder = 1 });
            c.AutoCompletes.Add(new AutoComplete { SectionId = other.SectionId, LeftGroupNavigation = new Group { GroupType = 1 }, RightGroupNavigation = new Group { GroupType = 1 } });
            c.Validators.Add(new Validator { SectionId = section.SectionId, ErrorMessage = "Kept can't exceed obtained", Severity = (int)ValidationErrorSeverityLevel.Fatal, Operator = (int)ComparisonOperator.LessThanOrEqualTo,
                LeftGroupNavigation = new Group { GroupType = 1, GroupItems2s = { new GroupItems2 { QuestionId = q2.QuestionId } } }, RightGroupNavigation = new Group { GroupType = 1, GroupItems2s = { new GroupItems2 { QuestionId = q1.QuestionId } } } });
            c.ValidationWarnings.Add(new ValidationWarning { QuestionId = q1.QuestionId, HeadingId = total.HeadingId, Operator1 = (int)ComparisonOperator.GreaterThan, Value1 = 1000m });
            // The second warning joins two comparisons with Or on the Variance heading, where the
            // first used a single comparison on Total.
            c.ValidationWarnings.Add(new ValidationWarning { QuestionId = q1.QuestionId, HeadingId = variance.HeadingId, Value1 = -25m, Operator1 = (int)ComparisonOperator.LessThan,
                LogicalOperator = (int)LogicalOperatorEnum.Or, Value2 = 25m, Operator2 = (int)ComparisonOperator.GreaterThan });
            // Maps this report's Obtained a job / Total cell to the last report's question and
            // heading.
            c.CoposYtyMaps.Add(new CoposYtyMap { ThisReportId = reportId, ThisQuestionId = q1.QuestionId, ThisHeadingId = total.HeadingId, LastReportId = lastReportId, LastQuestionId = lastQuestion.QuestionId, LastHeadingId = lastHeading.HeadingId });
            c.SaveChanges();
            return (section.SectionId, other.SectionId);
        });

        // Each view's URL is Get, then the view name, then ManagementViewModel, so one helper
        // reads all four. It returns raw JSON so the string forms of values can be checked.
        async Task<JsonElement> Get(string view, object sectionIdParameter) => JsonDocument.Parse(await _client.GetStringAsync(
            $"/api/ContentManagement/Get{view}ManagementViewModel?reportId={reportId}&sectionId={sectionIdParameter}&userLoginGuid={_admin}")).RootElement;

        // The pages send an empty sectionId on their first load: every section's rules, and the list of sections.
        var autoCompletes = await Get("AutoComplete", "");
        // Sections are listed by LinkName in Sorder order.
        Assert.Equal(new[] { "Jobs", "Homes" }, autoCompletes.GetProperty("sections").EnumerateArray().Select(s => s.GetProperty("linkName").GetString()));
        // With no section chosen, both sections' rules are listed, one each, since the report is
        // new.
        Assert.Equal(2, autoCompletes.GetProperty("autoCompleteRules").GetArrayLength());
        var rule = (await Get("AutoComplete", sectionId)).GetProperty("autoCompleteRules").EnumerateArray().Single();
        Assert.Equal("Employment", rule.GetProperty("sectionName").GetString());
        // Group items carry the text of their heading and question; the left item's heading is
        // Total.
        Assert.Equal("Total", rule.GetProperty("leftGroupItems")[0].GetProperty("headingText").GetString());
        Assert.Equal(new[] { "Obtained a job", "Kept a job" }, rule.GetProperty("rightGroupItems").EnumerateArray().Select(i => i.GetProperty("questionText").GetString()));
        // Operators come back as readable names, such as Plus here and Less Than Or Equal To for
        // the validator.
        Assert.Equal("Plus", rule.GetProperty("rightGroupOperator").GetString());

        var validator = (await Get("ValidationRule", sectionId)).GetProperty("validationRules").EnumerateArray().Single();
        Assert.Equal("Fatal", validator.GetProperty("severity").GetString());
        Assert.Equal("Less Than Or Equal To", validator.GetProperty("operator").GetString());
        Assert.Equal("Kept a job", validator.GetProperty("leftGroupItems")[0].GetProperty("questionText").GetString());
        // The second section has no validator, so its list is empty rather than falling back to
        // every section's rules.
        Assert.Empty((await Get("ValidationRule", otherSectionId)).GetProperty("validationRules").EnumerateArray());

        var warnings = (await Get("ValidationWarning", sectionId)).GetProperty("validationWarnings").EnumerateArray().ToList();
        Assert.Equal(2, warnings.Count);
        // 1000m is written as "1000", and the unused logical operator and second value come back
        // as empty strings.
        Assert.Equal(("Greater Than", "1000", "", ""), (warnings[0].GetProperty("comparisonOperator1").GetString(), warnings[0].GetProperty("value1").GetString(),
            warnings[0].GetProperty("logicalOperator").GetString(), warnings[0].GetProperty("value2").GetString()));
        Assert.Equal("Or", warnings[1].GetProperty("logicalOperator").GetString());

        var map = (await Get("YearToYear", sectionId)).GetProperty("yearToYearMaps").EnumerateArray().Single();
        Assert.Equal("Obtained a job (last year)", map.GetProperty("lastQuestionText").GetString());
        Assert.Equal("Total", map.GetProperty("thisHeadingText").GetString());
        Assert.Equal(lastReportId.ToString(), map.GetProperty("lastReportId").GetString());
        // The bounds and the note flag can only come from the q1 warning on the Variance heading
        // and that heading's Required flag, which are the seeded data's only source of -25, 25 and
        // true.
        Assert.Equal(("-25", "25", true), (map.GetProperty("lowerVariance").GetString(), map.GetProperty("upperVariance").GetString(), map.GetProperty("requiresNote").GetBoolean()));
        // The map belongs to the first section only, so the second section's list is empty.
        Assert.Empty((await Get("YearToYear", otherSectionId)).GetProperty("yearToYearMaps").EnumerateArray());
    }

    [Fact]
    public async Task DeletingASectionTakesItsRulesAndMapsAlong()
    {
        int reportId = _AddReport();
        int laterReportId = _AddReport();
        // Seeds a section with each kind of row that hangs off it, plus a section in a later
        // report whose PreviousSectionId points at it.
        var (sectionId, questionId, laterSectionId) = _factory.WithContext(c =>
        {
            var section = new Section { Part = new Part { ReportId = reportId, Ptext = "P", LinkName = "P" }, Sname = "S" };
            var question = new Question { Section = section, Qtext = "Q" };
            var heading = new Heading { Section = section, Htext = "H" };
            c.AddRange(section, question, heading);
            c.SaveChanges();
            // The disabled cell needs the question and heading ids, which exist only after the
            // first SaveChanges.
            c.DisabledCells.Add(new DisabledCell { QuestionId = question.QuestionId, HeadingId = heading.HeadingId });
            c.AutoCompletes.Add(new AutoComplete { SectionId = section.SectionId, LeftGroupNavigation = new Group { GroupType = 3, GroupItems2s = { new GroupItems2 { QuestionId = question.QuestionId, HeadingId = heading.HeadingId } } } });
            c.Validators.Add(new Validator { SectionId = section.SectionId, RightGroupNavigation = new Group { GroupType = 1, GroupItems2s = { new GroupItems2 { QuestionId = question.QuestionId } } } });
            // Both the this side and the last side of the map point at this section's own cell.
            c.CoposYtyMaps.Add(new CoposYtyMap { ThisReportId = reportId, ThisQuestionId = question.QuestionId, ThisHeadingId = heading.HeadingId, LastQuestionId = question.QuestionId, LastHeadingId = heading.HeadingId });
            var later = new Section { Part = new Part { ReportId = laterReportId, Ptext = "P", LinkName = "P" }, PreviousSectionId = section.SectionId };
            c.Sections.Add(later);
            c.SaveChanges();
            return (section.SectionId, question.QuestionId, later.SectionId);
        });
        // _Edit asserts the delete succeeded; the checks below read what it left behind.
        await _Edit("DeleteSection", ("sectionId", sectionId));
        _factory.WithContext(c =>
        {
            Assert.False(c.Sections.Any(s => s.SectionId == sectionId));
            Assert.False(c.AutoCompletes.Any(a => a.SectionId == sectionId) || c.Validators.Any(v => v.SectionId == sectionId));
            // Group items that refer to the question go with the rules, and the disabled cell goes
            // with the question.
            Assert.False(c.GroupItems2s.Any(i => i.QuestionId == questionId) || c.DisabledCells.Any(d => d.QuestionId == questionId));
            Assert.False(c.CoposYtyMaps.Any(m => m.ThisReportId == reportId));
            // The later report's section survives the delete; only its link back is cleared to
            // null.
            Assert.Null(c.Sections.Single(s => s.SectionId == laterSectionId).PreviousSectionId);
            return 0;
        });
    }
}

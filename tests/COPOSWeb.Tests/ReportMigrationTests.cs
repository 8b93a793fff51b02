/*
 * Tests the year-to-year migration actions under /api/Reports. Each test seeds a pair of CSBG
 * reports in which the newer one names the older as its previous report. It fills the older report
 * through the context with parts, rules, answers, permissions, initiatives or a WAP production
 * plan. It then posts form fields as a logged-in user and inspects the rows created for the newer
 * report. Depending on the action, results come back as the text true or false, or as a status
 * code. Users of lower types are used to show the refused calls.
 */
using System.Net;
using System.Net.Http.Json;
using System.Reflection;
using COPOSWeb.Controllers;
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using COPOSWeb.Repository.ViewModel.ReportMigration;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.TestHost;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace COPOSWeb.Tests;

public class ReportMigrationTests : IClassFixture<CoposFactory>
{
    private readonly CoposFactory _factory;
    private readonly int _agencyId;
    private readonly Guid _admin;

    /// <summary>
    /// xUnit creates a new instance for every test, so each test gets its own agency and system
    /// administrator while the factory and its database are shared.
    /// </summary>
    public ReportMigrationTests(CoposFactory factory)
    {
        _factory = factory;
        _agencyId = factory.AddAgency().AgencyId;
        _admin = factory.AddUserWithLogin(_agencyId, UserTypeEnum.SystemAdministrator, "admin" + Guid.NewGuid().ToString("N")[..6]).Token;
    }

    /// <summary>
    /// Last year's report and this year's, which names it as its previous report.
    /// </summary>
    private (int From, int To) _AddReports() => _factory.WithContext(c =>
    {
        var from = new Report { Name = "2024", WorkTypeId = (int)WorkTypeEnum.CSBG };
        var to = new Report { Name = "2025", WorkTypeId = (int)WorkTypeEnum.CSBG, PreviousReport = from };
        c.Reports.AddRange(from, to);
        c.SaveChanges();
        return (from.ReportId, to.ReportId);
    });

    /// <summary>
    /// Convert.ToString turns values into form strings, so true is sent as True and ints as digits.
    /// A key given twice, like partIds, sends two values. userLoginGuid repeats the token in the
    /// body.
    /// </summary>
    private async Task<HttpResponseMessage> _Post(string action, Guid token, params (string Key, object Value)[] fields) =>
        await _factory.ClientFor(token).PostAsync("/api/Reports/" + action, new FormUrlEncodedContent(
            fields.Select(f => new KeyValuePair<string, string>(f.Key, Convert.ToString(f.Value)!)).Append(new("userLoginGuid", token.ToString()))));

    /// <summary>
    /// Each section gets its own part, a Total heading with no question type, and an
    /// additional-indicator heading. Its questions are ordered 1, 2, … as given. It saves before
    /// returning, so the ids are ready for the caller.
    /// </summary>
    private static Section _AddSection(COPOSWebContext c, int reportId, string name, params string[] questions)
    {
        var section = new Section { Part = new Part { ReportId = reportId, Ptext = name, LinkName = name, LinkOrder = 1 }, Sname = name, Sorder = 1 };
        c.Sections.Add(section);
        c.Headings.Add(new Heading { Section = section, Htext = "Total", Horder = 1, QuestionType = (int)QuestionTypeEnum.None });
        c.Headings.Add(new Heading { Section = section, Htext = "Additional indicator", Horder = 2, HeadingTypeId = (int)HeadingTypeEnum.AdditionalIndicator });
        c.Questions.AddRange(questions.Select((q, i) => new Question { Section = section, Qtext = q, Qorder = i + 1 }));
        c.SaveChanges();
        return section;
    }

    [Fact]
    public async Task AdministratorMigratesChosenPartsIntoTheNextYear()
    {
        var (from, to) = _AddReports();
        var (partId, sectionId, q1, q2, total) = _factory.WithContext(c =>
        {
            var section = _AddSection(c, from, "Employment", "Obtained a job", "Kept a job");
            var other = _AddSection(c, from, "Housing", "Housed");
            var q = section.Questions.OrderBy(x => x.Qorder).ToList();
            var h = section.Headings.First(x => x.Htext == "Total");
            // The disabled cell sits on the second question under the section's
            // additional-indicator heading, so the copy must move it onto the new question and
            // heading.
            c.DisabledCells.Add(new DisabledCell { QuestionId = q[1].QuestionId, HeadingId = section.Headings.Single(h => h.HeadingTypeId == 1).HeadingId });
            // The older report's year-to-year map points its first question and Total heading at
            // themselves. The test then checks that the map is rewritten to point from the new
            // cells back to these.
            c.CoposYtyMaps.Add(new CoposYtyMap { ThisReportId = from, ThisQuestionId = q[0].QuestionId, ThisHeadingId = h.HeadingId, LastQuestionId = q[0].QuestionId, LastHeadingId = h.HeadingId });
            // The validator's left group holds Kept a job and its right group holds Obtained a
            // job. Both must be remapped to the new questions without swapping sides.
            c.Validators.Add(new Validator { SectionId = section.SectionId, ErrorMessage = "Kept <= obtained", Severity = 3, Operator = (int)ComparisonOperator.LessThanOrEqualTo,
                LeftGroupNavigation = new Group { GroupType = (int)GroupTypeEnum.Questions, GroupItems2s = { new GroupItems2 { QuestionId = q[1].QuestionId } } },
                RightGroupNavigation = new Group { GroupType = (int)GroupTypeEnum.Questions, GroupItems2s = { new GroupItems2 { QuestionId = q[0].QuestionId } } } });
            // A rule that reaches into a part left behind stays behind too.
            c.AutoCompletes.Add(new AutoComplete { SectionId = section.SectionId, LeftGroupNavigation = new Group { GroupType = 1, GroupItems2s = { new GroupItems2 { QuestionId = other.Questions.First().QuestionId } } } });
            // This one community action plan question is the only work plan content seeded in the
            // older report.
            c.CommunityActionPlanQuestions.Add(new CommunityActionPlanQuestion { ReportId = from, Text = "Needs", Order = 1, CharacterLimit = 500 });
            c.SaveChanges();
            return (section.PartId!.Value, section.SectionId, q[0].QuestionId, q[1].QuestionId, h.HeadingId);
        });

        // Asked for by the newer report, the model is expected to find the older report and list
        // both of its parts.
        var response = await _Post("GetReportMigrationViewModel", _admin, ("reportId", to));
        var model = (await response.Content.ReadFromJsonAsync<ReportMigrationViewModel>())!;
        Assert.Equal(from, model.PreviousReport.ReportId);
        Assert.Equal(new[] { "Employment", "Housing" }, model.PreviousReportParts.Select(p => p.Ptext));
        Assert.Equal("Employment", Assert.Single(model.PreviousReportParts[0].Sections).Sname);
        Assert.True(model.PreviousReportHasWorkPlanContent);
        Assert.False(model.PreviousReportHasAgencyQuestionnaireContent);

        (string, object)[] migrate = { ("toReportId", to), ("fromReportId", from), ("partIds", partId), ("workPlan", true), ("agencyQuestionnaire", false), ("discretionaryRequest", false) };
        // Only the Employment part is migrated, together with the work plan content. The first
        // call answers true.
        Assert.Equal("true", await (await _Post("MigrateReportContent", _admin, migrate)).Content.ReadAsStringAsync());
        // The same parts a second time, or by someone who isn't a system administrator: nothing happens.
        Assert.Equal("false", await (await _Post("MigrateReportContent", _admin, migrate)).Content.ReadAsStringAsync());
        var user = _factory.AddUserWithLogin(_agencyId, UserTypeEnum.LocalAdministrator, "local" + Guid.NewGuid().ToString("N")[..6]).Token;
        Assert.Equal("false", await (await _Post("MigrateReportContent", user, ("toReportId", to), ("fromReportId", from), ("partIds", partId + 1))).Content.ReadAsStringAsync());

        _factory.WithContext(c =>
        {
            // Single also proves that the Housing part was not copied.
            var part = c.Parts.Single(p => p.ReportId == to);
            Assert.Equal(partId, part.PreviousPartId);
            var section = c.Sections.Include(s => s.Questions).Include(s => s.Headings).Single(s => s.PartId == part.PartId);
            Assert.Equal(sectionId, section.PreviousSectionId);
            Assert.Equal(new[] { "Obtained a job", "Kept a job" }, section.Questions.OrderBy(q => q.Qorder).Select(q => q.Qtext));
            var newQ1 = section.Questions.Single(q => q.Qtext == "Obtained a job").QuestionId;
            var newQ2 = section.Questions.Single(q => q.Qtext == "Kept a job").QuestionId;
            var newTotal = section.Headings.Single(h => h.Htext == "Total").HeadingId;
            // The copied map points from the new question and heading to the old ones, with
            // LastReportId set to the older report.
            var map = c.CoposYtyMaps.Single(m => m.ThisReportId == to);
            Assert.Equal((newQ1, newTotal, from, q1, total), (map.ThisQuestionId!.Value, map.ThisHeadingId!.Value, map.LastReportId!.Value, map.LastQuestionId, map.LastHeadingId));
            // The copied disabled cell is looked up among the new section's headings; it must now
            // sit on the new Kept a job question.
            Assert.Equal(newQ2, c.DisabledCells.Single(d => d.HeadingId != total && section.Headings.Select(h => h.HeadingId).Contains(d.HeadingId)).QuestionId);
            var validator = c.Validators.Include(v => v.LeftGroupNavigation!.GroupItems2s).Include(v => v.RightGroupNavigation!.GroupItems2s).Single(v => v.SectionId == section.SectionId);
            Assert.Equal((newQ2, newQ1), (validator.LeftGroupNavigation!.GroupItems2s.Single().QuestionId!.Value, validator.RightGroupNavigation!.GroupItems2s.Single().QuestionId!.Value));
            Assert.False(c.AutoCompletes.Any(a => a.SectionId == section.SectionId));
            // The community action plan question comes across with its character limit of 500.
            Assert.Equal(500, c.CommunityActionPlanQuestions.Single(q => q.ReportId == to).CharacterLimit);
            return 0;
        });
    }

    [Fact]
    public async Task AdditionalIndicatorAnswersAndUserPermissionsFollowTheCopiedParts()
    {
        var (from, to) = _AddReports();
        // A plain user is given read-only permission on the Employment part, which the test
        // expects to follow that part into the new report.
        var userId = _factory.AddUserWithLogin(_agencyId, UserTypeEnum.User, "user" + Guid.NewGuid().ToString("N")[..6]).User.UserId;
        var (partId, quarterlyPartId) = _factory.WithContext(c =>
        {
            var section = _AddSection(c, from, "Employment", "Obtained a job", "Kept a job");
            var quarterly = _AddSection(c, from, "Quarterly", "Served");
            // The change to the tracked heading is saved by the SaveChanges further down. It makes
            // Quarterly the section that the test expects to be skipped while
            // nonQuarterlySectionsOnly is true.
            quarterly.Headings.Single(h => h.Htext == "Total").QuestionType = (int)QuestionTypeEnum.Second;
            // One text answer per question goes under each section's additional-indicator heading;
            // these are the answers the migration is meant to carry.
            foreach (var s in new[] { section, quarterly })
                c.Answers.AddRange(s.Questions.Select(q => new Answer { ReportId = from, AgencyId = _agencyId, QuestionId = q.QuestionId, HeadingId = s.Headings.Single(h => h.HeadingTypeId == 1).HeadingId, TypeVarChar = "Yes " + q.Qtext }));
            // This int answer of 40 is on the Total heading, not an additional indicator. The test
            // expects it not to be copied.
            c.Answers.Add(new Answer { ReportId = from, AgencyId = _agencyId, QuestionId = section.Questions.First().QuestionId, HeadingId = section.Headings.Single(h => h.Htext == "Total").HeadingId, TypeInt = 40 });
            c.UserPermissions.Add(new UserPermission { PartId = section.PartId!.Value, UserId = userId, ReadAccess = true, WriteAccess = false });
            c.SaveChanges();
            return (section.PartId!.Value, quarterly.PartId!.Value);
        });
        // Two partIds fields migrate both parts in one call.
        Assert.Equal("true", await (await _Post("MigrateReportContent", _admin, ("toReportId", to), ("fromReportId", from), ("partIds", partId), ("partIds", quarterlyPartId))).Content.ReadAsStringAsync());
        // This year already holds an answer for "Kept a job": it stays.
        _factory.WithContext(c =>
        {
            var kept = c.Questions.Single(q => q.Section!.Part!.ReportId == to && q.Qtext == "Kept a job");
            c.Answers.Add(new Answer { ReportId = to, AgencyId = _agencyId, QuestionId = kept.QuestionId, HeadingId = c.Headings.Single(h => h.SectionId == kept.SectionId && h.HeadingTypeId == 1).HeadingId, TypeVarChar = "No" });
            return c.SaveChanges();
        });

        // Only non-quarterly sections are migrated this time, and the user permissions follow in a
        // separate call.
        Assert.Equal(HttpStatusCode.OK, (await _Post("MigrateAdditionalIndicatorAnswers", _admin, ("toReportId", to), ("fromReportId", from), ("nonQuarterlySectionsOnly", true))).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await _Post("MigrateUserPermissions", _admin, ("toReportId", to), ("fromReportId", from))).StatusCode);
        _factory.WithContext(c =>
        {
            var answers = c.Answers.Where(a => a.ReportId == to).Include(a => a.Question).ToList();
            // Exactly two answers are expected. The existing No is kept in place of Yes Kept a job
            // and Yes Obtained a job is copied. Quarterly's Yes Served is skipped and the Total
            // answer of 40 is not copied.
            Assert.Equal(new[] { "No", "Yes Obtained a job" }, answers.Select(a => a.TypeVarChar).Order());
            var permission = c.UserPermissions.Single(p => p.Part.ReportId == to);
            Assert.Equal((userId, true, false), (permission.UserId, permission.ReadAccess!.Value, permission.WriteAccess!.Value));
            return 0;
        });
        // A second run with nonQuarterlySectionsOnly false adds the quarterly section's Yes
        // Served.
        await _Post("MigrateAdditionalIndicatorAnswers", _admin, ("toReportId", to), ("fromReportId", from), ("nonQuarterlySectionsOnly", false));
        Assert.Contains("Yes Served", _factory.WithContext(c => c.Answers.Where(a => a.ReportId == to).Select(a => a.TypeVarChar).ToList()));
        // An executive director calling the permission migration is refused with 500 rather than
        // with a false result.
        var refused = await _Post("MigrateUserPermissions", _factory.AddUserWithLogin(_agencyId, UserTypeEnum.ExecutiveDirector, "ed" + Guid.NewGuid().ToString("N")[..6]).Token, ("toReportId", to), ("fromReportId", from));
        Assert.Equal(HttpStatusCode.InternalServerError, refused.StatusCode);
    }

    [Fact]
    public async Task InitiativesThatGoOnAndModule3TagNamesMoveToTheNextYear()
    {
        var (from, to) = _AddReports();
        var (goingOn, ended, undecided, indicatorId) = _factory.WithContext(c =>
        {
            // The indicator takes the first strategy type already in the database, so that table
            // must not be empty.
            var indicator = new M3InitiativeIndicator { IndicatorText = "Jobs", ShortText = "Jobs", StrategyType = c.M3StrategyTypes.First().StrategyTypeId };
            c.M3InitiativeIndicators.Add(indicator);
            // Three initiatives are seeded: one active, one ended as planned and one with no
            // status. Each goal text carries its status number, which the copied goal is compared
            // against later.
            var initiatives = new[] { (int?)InitiativeStatus.Active, (int)InitiativeStatus.EndedAsPlanned, null }.Select(status =>
            {
                var initiative = new M3CommunityLevelInitiative { InitiativeName = "Initiative " + status, AgencyId = _agencyId };
                c.M3CommunityDetails.Add(new M3CommunityDetail { Initiative = initiative, ReportId = from, StatusId = status, Goal = "Goal " + status, Problem = "P", Impact = "I", Lesson = "L",
                    CommunityOtherText = "", DurationNarrative = "", PartnerNarrative = "" });
                return initiative;
            }).ToList();
            // This first save creates the initiative ids that the community indicator row below
            // needs.
            c.SaveChanges();
            c.M3CommunityIndicators.Add(new M3CommunityIndicator { InitiativeId = initiatives[0].Id, AgencyId = _agencyId, ReportId = from, IndicatorId = indicator.IndicatorId, OtherText = "" });
            c.M3InitiativeIndicatorExports.Add(new M3InitiativeIndicatorExport { IndicatorId = indicator.IndicatorId, ReportId = from, XmltagName = "Jobs", CheckTagName = "JobsCheck" });
            c.SaveChanges();
            return (initiatives[0].Id, initiatives[1].Id, initiatives[2].Id, indicator.IndicatorId);
        });

        var model = (await (await _Post("GetReportMigrationViewModel", _admin, ("reportId", to))).Content.ReadFromJsonAsync<ReportMigrationViewModel>())!;
        // Only the initiative without a status is listed for the administrator to settle before
        // migrating.
        Assert.Equal(undecided, Assert.Single(model.PreviousReportInitiativesWithoutSelectedStatus).InitiativeId);

        await _Post("MigrateInitiatives", _admin, ("toReportId", to), ("fromReportId", from));
        await _Post("MigrateModule3TagNames", _admin, ("toReportId", to), ("fromReportId", from));
        // Initiatives are migrated twice. The Single below then proves that the second run adds no
        // duplicate.
        await _Post("MigrateInitiatives", _admin, ("toReportId", to), ("fromReportId", from));
        _factory.WithContext(c =>
        {
            var detail = c.M3CommunityDetails.Single(d => d.ReportId == to);
            // Only the active initiative goes on. Its goal is kept, its status is cleared and
            // Impact is reset to empty.
            Assert.Equal((goingOn, "Goal 1", null, ""), (detail.InitiativeId, detail.Goal, detail.StatusId, detail.Impact));
            // The community indicator is expected to follow the continuing initiative into the new
            // report, still pointing at the same initiative.
            Assert.Equal(goingOn, c.M3CommunityIndicators.Single(i => i.ReportId == to).InitiativeId);
            // Module 3 tag names move across per indicator, including the check tag.
            Assert.Equal("JobsCheck", c.M3InitiativeIndicatorExports.Single(e => e.ReportId == to && e.IndicatorId == indicatorId).CheckTagName);
            return 0;
        });
    }

    [Fact]
    public async Task WapReportBringsItsProductionPlansOnce()
    {
        var (from, to) = _AddReports();
        _factory.WithContext(c =>
        {
            var column = new WapBudgetColumn { Name = "DOE", Order = 1, IncludeInTotals = true };
            var plan = new ProductionPlan { ReportId = from, Name = "DOE 2024", ShortName = "DOE", FundingViewName = "", ProductionPlanLinkName = "", BudgetHeaderText = "", ReviewLinkText = "", NavigationTreeText = "",
                WapBudgetColumns = new List<WapBudgetColumn> { column } };
            var item = new WapBudgetItem { Name = "Materials", Order = 1 };
            // The disabled column points at the plan's own column, so a copy must remap it to the
            // new plan's column.
            item.WapBudgetItemDisabledColumns.Add(new WapBudgetItemDisabledColumn { WapBudgetColumn = column });
            plan.WapBudgetCategories = new List<WapBudgetCategory> { new WapBudgetCategory { Name = "Program", Order = 1, WapBudgetItems = { item } } };
#pragma warning disable CS0618
            plan.ContractNumber = "";
#pragma warning restore CS0618
            c.ProductionPlans.Add(plan);
            return c.SaveChanges();
        });
        var user = _factory.AddUserWithLogin(_agencyId, UserTypeEnum.User, "wap" + Guid.NewGuid().ToString("N")[..6]).Token;
        // A plain user gets false. The administrator's first call copies the plan, and the second
        // call returns false, which shows the plan is brought over only once.
        Assert.Equal("false", await (await _Post("MigrateWapReport", user, ("toReportId", to), ("fromReportId", from))).Content.ReadAsStringAsync());
        Assert.Equal("true", await (await _Post("MigrateWapReport", _admin, ("toReportId", to), ("fromReportId", from))).Content.ReadAsStringAsync());
        Assert.Equal("false", await (await _Post("MigrateWapReport", _admin, ("toReportId", to), ("fromReportId", from))).Content.ReadAsStringAsync());
        _factory.WithContext(c =>
        {
            // Single fails if the plan was copied more than once or not at all.
            var plan = c.ProductionPlans.Include(p => p.WapBudgetColumns).Include(p => p.WapBudgetCategories).ThenInclude(g => g.WapBudgetItems).ThenInclude(i => i.WapBudgetItemDisabledColumns).Single(p => p.ReportId == to);
            var item = plan.WapBudgetCategories.Single().WapBudgetItems.Single();
            Assert.Equal(("DOE 2024", "Materials"), (plan.Name, item.Name));
            // The copied item's disabled column must be the new plan's column, not the older
            // plan's.
            Assert.Equal(plan.WapBudgetColumns.Single().Id, item.WapBudgetItemDisabledColumns.Single().WapBudgetColumnId);
            return 0;
        });
    }
}

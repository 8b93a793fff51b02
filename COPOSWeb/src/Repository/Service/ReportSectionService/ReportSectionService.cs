/*
 * Assembles everything needed to render and validate one report section for one agency into a
 * single ReportSectionContent, using a chain of EF Core queries. The section lookup comes first,
 * and its id drives the questions and headings. Their ids then select disabled cells, warnings,
 * year-to-year maps, answers and notes. The year-to-year maps in turn decide which previous-year
 * answers, headings and questions are loaded. Validator group items that reference other sections
 * pull in those sections' headings, questions, disabled cells and answers. The isAggregate flag
 * switches answer loading from the single agency to every agency that counts as a reporting
 * entity, excluding agency id 5.
 */
using COPOSWeb.Repository.Interface;
using COPOSWeb.Enums;
using System.Security.Cryptography.X509Certificates;
using COPOSWeb.Repository.DTO;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.ReportSectionService
{
    public partial class ReportSectionService : IReportSectionService
    {
        /// <summary>
        /// Runs every query synchronously and returns one populated object. The caller must supply
        /// a non-null AgencyId and a SectionId that matches exactly one section.
        /// </summary>
        private ReportSectionContent _GetReportContent(ReportSectionParamsDTO reportSectionParams, User loggedInUser, bool isAggregate)
        {
            // Casting the nullable AgencyId to int throws InvalidOperationException when it is
            // null, despite the null-forgiving operator.
            var content = new ReportSectionContent
            {
                AgencyId = (int)reportSectionParams.AgencyId!
            };

            // Single throws unless exactly one section matches. The include chain makes
            // Part.Report.PreviousReport available for the previous-report lookup near the end.
            content.Section = _context.Sections
                .Include(s => s.Part)
                .ThenInclude(p => p.Report)
                .ThenInclude(r => r.PreviousReport)
                    .Single(s => s.SectionId == reportSectionParams.SectionId);

            content.Questions = _context.Questions
                .Where(q => q.SectionId == content.Section.SectionId)
                .OrderBy(q => q.Qorder)
                .ToList();
            // This materialized id list is reused in several Contains filters, which EF translates
            // into SQL IN clauses.
            var questionIds = content.Questions.Select(q => q.QuestionId).ToList();

            content.DisabledCells = _context.DisabledCells
                .Where(d => questionIds.Contains(d.QuestionId))
                .ToList();

            content.ValidationWarnings = _context.ValidationWarnings
                .Where(v => questionIds.Contains(v.QuestionId))
                .ToList();

            // Maps are matched on this year's question id, and each one yields the previous year's
            // question, heading and report ids used below.
            content.YtyMaps = _context.CoposYtyMaps
                .Where(m => questionIds.Contains((int)m.ThisQuestionId))
                .ToList();
            var previousYearQuestionIds = content.YtyMaps
                .Select(a => a.LastQuestionId)
                .ToList();


            // When aggregating, only the first map's LastReportId decides which agencies count. If
            // there are no maps, the else branch runs with an empty id list, so no previous-year
            // answers are returned.
            if (isAggregate && content.YtyMaps.Any())
            {
                var previousReportId = content.YtyMaps.First().LastReportId;
                // Agencies are loaded into memory first because IsReportingEntity is evaluated in
                // C#, not translated to SQL.
                var previousYearAgencyIds = _context.Agencies.Where(a => a.AgencyId != 5)
                    .ToList()
                    .Where(a => a.IsReportingEntity(previousReportId))
                    .Select(a => a.AgencyId);
                content.PreviousYearAnswers = _context.Answers
                    .Where(a => previousYearAgencyIds.Contains(a.AgencyId))
                    .Where(a => previousYearQuestionIds.Contains(a.QuestionId))
                    .ToList();
            }
            else
            {
                // The non-aggregate case limits previous-year answers to the requested agency
                // alone.
                content.PreviousYearAnswers = _context.Answers
                    .Where(a => a.AgencyId == reportSectionParams.AgencyId)
                    .Where(a => previousYearQuestionIds.Contains(a.QuestionId))
                    .ToList();
            }

            var previousYearHeadingIds = content.YtyMaps
                .Select(a => a.LastHeadingId)
                .ToList();
            content.PreviousYearHeadings = _context.Headings
                .Where(h => previousYearHeadingIds.Contains(h.HeadingId))
                .ToList();

            // Previous-year questions and autocompletes are only loaded in aggregate mode, so in
            // single-agency mode these properties are never assigned here.
            if (isAggregate)
            {
                content.PreviousYearQuestions = _context.Questions
                    .Where(q => previousYearQuestionIds.Contains(q.QuestionId))
                    .ToList();

                content.PreviousYearAutoCompletes = [];
                if (content.PreviousYearQuestions.Any())
                {
                    // The autocompletes come from the section of the first previous-year question
                    // only.
                    var previousSectionId = content.PreviousYearQuestions.First().SectionId;
                    content.PreviousYearAutoCompletes = _context.AutoCompletes
                        .Include(a => a.LeftGroupNavigation).ThenInclude(g => g.GroupItems2s)
                        .Include(a => a.RightGroupNavigation).ThenInclude(g => g.GroupItems2s)
                        .Where(a => a.SectionId == previousSectionId)
                        .OrderBy(a => a.Corder)
                        .ToList();
                }
            }

            content.Headings = _context.Headings
                .Where(h => h.SectionId == content.Section.SectionId)
                .OrderBy(h => h.Horder)
                .ToList();
            var headingIds = content.Headings.Select(h => h.HeadingId).ToList();
            // Lists the distinct question types used by the headings in ascending enum order,
            // leaving out GenericCheckboxList. The cast throws if any included heading has a null
            // QuestionType.
            content.QuestionTypes = content.Headings
                .Where(h => h.QuestionType != (int)QuestionTypeEnum.GenericCheckboxList)
                .Select(h => (QuestionTypeEnum)h.QuestionType!)
                .Distinct()
                .OrderBy(q => q)
                .ToList();

            // Load CFDAs
            content.Cfdas = [];
            // The CFDA list is queried only when at least one heading sets Cfdaballoon. Inactive
            // values of false or null both count as active.
            if (content.Headings.Any(h => h.Cfdaballoon == true))
            {
                content.Cfdas = _context.CfdaNumbers
                    .Where(c => c.Inactive == false || c.Inactive == null)
                    .OrderBy(c => c.Cfdanumber1)
                    .ToList();
            }

            // Load autocompates
            content.AutoCompletes = _context.AutoCompletes
                .Include(a => a.LeftGroupNavigation).ThenInclude(g => g.GroupItems2s)
                .Include(a => a.RightGroupNavigation).ThenInclude(g => g.GroupItems2s)
                .Where(a => a.SectionId == content.Section.SectionId)
                .OrderBy(a => a.Corder)
                .ToList();

            content.Validators = _context.Validators
                .Include(v => v.LeftGroupNavigation).ThenInclude(g => g.GroupItems2s)
                .Include(v => v.RightGroupNavigation).ThenInclude(g => g.GroupItems2s)
                .Where(v => v.SectionId == content.Section.SectionId)
                .ToList();

            // These four queries collect the section ids of headings and questions, referenced by
            // the left or right group of this section's validators, that lie outside this section.
            // For example, a left-group item pointing at heading 40, which belongs to section 7,
            // adds 7 when 40 is not in headingIds.
            var crossSectionValidationSectionIds = _context
                .Validators
                .Where(v => v.SectionId == content.Section.SectionId)
                .Select(v => v.LeftGroupNavigation)
                .SelectMany(v => v.GroupItems2s)
                .Where(g => g.HeadingId != null && !headingIds.Contains((int)g.HeadingId))
                .Select(g => (int)g.Heading.SectionId)
                .ToList();
            crossSectionValidationSectionIds.AddRange(
                _context
                .Validators
                .Where(v => v.SectionId == content.Section.SectionId)
                .Select(v => v.RightGroupNavigation)
                .SelectMany(v => v.GroupItems2s)
                .Where(g => g.HeadingId != null && !headingIds.Contains((int)g.HeadingId))
                .Select(g => (int)g.Heading.SectionId)
                .ToList()
            );
            crossSectionValidationSectionIds.AddRange(
                _context
                .Validators
                .Where(v => v.SectionId == content.Section.SectionId)
                .Select(v => v.LeftGroupNavigation)
                .SelectMany(v => v.GroupItems2s)
                .Where(g => g.QuestionId != null && !questionIds.Contains((int)g.QuestionId))
                .Select(g => (int)g.Question!.SectionId)
                .ToList()
            );
            crossSectionValidationSectionIds.AddRange(
                _context
                .Validators
                .Where(v => v.SectionId == content.Section.SectionId)
                .Select(v => v.RightGroupNavigation)
                .SelectMany(v => v.GroupItems2s)
                .Where(g => g.QuestionId != null && !questionIds.Contains((int)g.QuestionId))
                .Select(g => (int)g.Question!.SectionId)
                .ToList()
            );

            // Duplicates arise whenever several items point into the same section, so the ids are
            // de-duplicated before they are used as a filter.
            crossSectionValidationSectionIds = crossSectionValidationSectionIds.Distinct().ToList();
            // Every heading and question of each referenced section is loaded, not only the items
            // the validators name.
            content.CrossSectionValidationHeadings = _context.Headings
                .Where(h => crossSectionValidationSectionIds.Contains((int)h.SectionId))
                .ToList();
            content.CrossSectionValidationQuestions = _context.Questions
                .Where(q => crossSectionValidationSectionIds.Contains((int)q.SectionId))
                .ToList();
            var crossSectionQuestionIds = content.CrossSectionValidationQuestions
                .Select(q => q.QuestionId)
                .ToList();
            content.CrossSectionDisabledCells = _context.DisabledCells
                .Where(d => crossSectionQuestionIds.Contains(d.QuestionId))
                .ToList();

            // Load answers
            if (isAggregate)
            {
                // Same reporting-entity filter as for the previous year, but evaluated against
                // this section's report.
                var thisReportAgencyIds = _context.Agencies.Where(a => a.AgencyId != 5)
                    .ToList()
                    .Where(a => a.IsReportingEntity(content.Section.Part.ReportId))
                    .Select(a => a.AgencyId);
                content.Answers = _context.Answers
                    .Where(a => thisReportAgencyIds.Contains(a.AgencyId))
                    .Where(a => questionIds.Contains(a.QuestionId))
                    .ToList();
            }
            else
            {
                content.Answers = _context.Answers
                    .Where(a => a.AgencyId == reportSectionParams.AgencyId)
                    .Where(a => questionIds.Contains(a.QuestionId))
                    .ToList();
            }

            // Cross-section answers and notes are always limited to the requested agency, even in
            // aggregate mode.
            content.CrossSectionValidationAnswers = _context.Answers
                .Where(a => a.AgencyId == reportSectionParams.AgencyId)
                .Where(a => crossSectionQuestionIds.Contains(a.QuestionId))
                .ToList();
            content.Notes = _context.QuestionNotes
                .Where(a => a.AgencyId == reportSectionParams.AgencyId)
                .Where(a => questionIds.Contains(a.QuestionId))
                .ToList();


            // Uses the report's linked previous report when it has one, and otherwise searches for
            // one.
            content.PreviousReport = content.Section.Part.Report.PreviousReport;

            if (content.PreviousReport == null)
            {
                // Picks the quarterly report with the same work type and the latest start date
                // before this report's. For example, with candidate starts of January and April
                // for a July report, April wins.
                content.PreviousReport = _context.Reports
                    .Where(r => r.QuarterlyReport == true)
                    .Where(r => r.WorkTypeId == content.Section.Part.Report.WorkTypeId)
                    .Where(r => r.StartDate < content.Section.Part.Report.StartDate)
                    .OrderBy(r => r.StartDate) 
                    .LastOrDefault(); // Select report with largest start date
            }

            // Send back handling
            content.SendBackItems = [];
            // Only the first override whose status is not Approved is used. Its
            // send-back items are further filtered to this agency and report.
            var unapprovedOverride = _context.Overrides.Where(o => o.AgencyId == content.AgencyId
                && o.ReportId == content.Section.Part.ReportId)
                .FirstOrDefault(o => o.Status != (int)OverrideStatus.Approved);
            // With no unapproved override, SendBackItems stays the empty list set above.
            if (unapprovedOverride != null)
            {
                content.SendBackItems = _context.SendBackItems
                    .Where(s => s.OverrideId == unapprovedOverride.OverrideId)
                    .Where(s => s.AgencyId == content.AgencyId)
                    .Where(s => s.ReportId == content.Section.Part.ReportId)
                    .ToList();
                return content;
            }

            return content;
        }
    }
}

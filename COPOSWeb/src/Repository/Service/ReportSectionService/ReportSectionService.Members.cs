/*
 * Builds the report screens for one agency, and saves what agencies enter on them. _BuildSection
 * is the core: it resolves the agency and the user's part permission, loads the section's content,
 * and decides whether the section is readonly and which quarter it validates. It then works out
 * each cell's value from auto-completes, pooled aggregate answers or stored answers, runs the
 * validators over the open cells and assembles the question, cell and message models. The save
 * methods call _BuildSection first to check access and reuse its flags. They then write through
 * the shared context and call SaveChanges, and build again so that derived cells and validity come
 * from the stored rows. Section completion rests on SectionModified and SectionCompleted rows kept
 * per section, agency and quarter. Community initiatives, the FNPI progress report and the
 * aggregate narrative and additional-indicator reports are built from their own tables.
 */
using System.Globalization;
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.AdditionalIndicatorReport;
using COPOSWeb.Repository.ViewModel.AggregateNarrativeReport;
using COPOSWeb.Repository.ViewModel.FnpiProgressReport;
using COPOSWeb.Repository.ViewModel.InitiativeManagement;
using COPOSWeb.Repository.ViewModel.Notes;
using COPOSWeb.Repository.ViewModel.ReportSection;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.ReportSectionService
{
    /// <summary>
    /// A section is a grid: questions are its rows, headings its columns, and each heading collects
    /// one quarter (its QuestionType). Only the columns of the validation quarter (and those of no
    /// quarter) take answers. Saving an answer marks the section modified for that quarter; saving
    /// the section checks its validators and marks it complete when nothing fatal remains.
    /// </summary>
    public partial class ReportSectionService
    {
        /// <summary>
        /// Every read and write in this class goes through this one context. Each rebuild after a
        /// save queries it again, which is why the save methods call SaveChanges before they
        /// rebuild.
        /// </summary>
        private readonly COPOSWebContext _context;

        public ReportSectionService(COPOSWebContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Holds everything loaded for one section and one agency. _GetReportContent fills the
        /// lists, and _BuildSection then sets the flags at the bottom. The save methods keep this
        /// object from their opening build so they can check Readonly, EditBlocked and
        /// ValidationQuarter without loading the section twice.
        /// </summary>
        private class ReportSectionContent
        {
            public int AgencyId { get; set; }
            public Section Section { get; set; }
            public List<Question> Questions { get; set; } = [];
            public List<DisabledCell> DisabledCells { get; set; } = [];
            public List<ValidationWarning> ValidationWarnings { get; set; } = [];
            public List<CoposYtyMap> YtyMaps { get; set; } = [];
            public List<Answer> PreviousYearAnswers { get; set; } = [];
            public List<Heading> PreviousYearHeadings { get; set; } = [];
            public List<Question> PreviousYearQuestions { get; set; } = [];
            public List<AutoComplete> PreviousYearAutoCompletes { get; set; } = [];
            public List<Heading> Headings { get; set; } = [];
            public List<QuestionTypeEnum> QuestionTypes { get; set; } = [];
            public List<CfdaNumber> Cfdas { get; set; } = [];
            public List<AutoComplete> AutoCompletes { get; set; } = [];
            public List<Validator> Validators { get; set; } = [];
            public List<Heading> CrossSectionValidationHeadings { get; set; } = [];
            public List<Question> CrossSectionValidationQuestions { get; set; } = [];
            public List<DisabledCell> CrossSectionDisabledCells { get; set; } = [];
            public List<Answer> Answers { get; set; } = [];
            public List<Answer> CrossSectionValidationAnswers { get; set; } = [];
            public List<QuestionNote> Notes { get; set; } = [];
            public Report? PreviousReport { get; set; }
            public List<SendBackItem> SendBackItems { get; set; } = [];

            // Set by _BuildSection once the content is loaded.
            public Agency Agency { get; set; }
            public bool IsAggregate { get; set; }
            public bool HasActiveOverride { get; set; }
            /// <summary>
            /// Readonly is EditBlocked or the validation quarter being locked, that is, already
            /// submitted or past its lock date, with no active override. Ordinary answer saves and
            /// SaveSection refuse on this flag; work-plan saves look only at EditBlocked.
            /// </summary>
            public bool Readonly { get; set; }
            // Readonly for any reason but the quarter's submission or lock date. Answers are saved
            // for the user's own agency, so another agency's section (masquerading) is only read.
            public bool EditBlocked { get; set; }
            /// <summary>
            /// The quarter whose columns take answers. Validators run against it, and
            /// SectionModified rows are kept for it. It comes from GetValidationQuarter.
            /// </summary>
            public ReportQuarter ValidationQuarter { get; set; }
        }

        private User _GetLoggedInUser(Guid userLoginGuid)
        {
            // Every public entry point starts here, so an unknown login guid ends the request with
            // an exception before any data is read.
            var loggedInUser = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            if (loggedInUser == null) throw new Exception("User Not Found");
            return loggedInUser;
        }

        /// <summary>
        /// System administrators and aggregate readers choose the agency (their own when none is
        /// given); everyone else sees only their own agency.
        /// </summary>
        private static int _GetAgencyId(User user, int? agencyId)
        {
            // A missing agency or 0 both mean the user's own agency.
            if (agencyId == null || agencyId == 0) return user.AgencyId;
            // A plain user of agency 5 who asks for agency 7 gets an exception; a system
            // administrator or aggregate reader gets agency 7.
            if (agencyId != user.AgencyId && !user.IsUserType(UserTypeEnum.SystemAdministrator) && !user.IsUserType(UserTypeEnum.AggregateReadonly))
                throw new Exception("Invalid Permissions");
            return agencyId.Value;
        }

        /// <summary>
        /// The state office's own view (a system administrator on their own agency) and every
        /// aggregate reader see all reporting agencies pooled.
        /// </summary>
        private static bool _IsAggregate(User user, int agencyId) =>
            user.IsUserType(UserTypeEnum.AggregateReadonly) || (user.IsUserType(UserTypeEnum.SystemAdministrator) && agencyId == user.AgencyId);

        /// <summary>
        /// Only plain users have part permissions; a missing row means no access.
        /// </summary>
        private UserPermissionLevel _GetPartPermission(User user, int? partId)
        {
            // Other user types get write access here, so for them it is EditBlocked in
            // _BuildSection that decides whether they can edit.
            if (!user.IsUserType(UserTypeEnum.User)) return UserPermissionLevel.WriteAccess;
            // SingleOrDefault throws if the user has more than one permission row for the same
            // part.
            var permission = _context.UserPermissions.SingleOrDefault(p => p.UserId == user.UserId && p.PartId == partId);
            if (permission == null || permission.NoAccess == true) return UserPermissionLevel.NoAccess;
            // Write access wins over read access. A row with neither flag set gives no access.
            return permission.WriteAccess == true ? UserPermissionLevel.WriteAccess : permission.ReadAccess == true ? UserPermissionLevel.ReadAccess : UserPermissionLevel.NoAccess;
        }

        /// <summary>
        /// The target lock date counts only when the report marks it applicable. A null date makes
        /// the "lock date &lt; now" test in _BuildSection false, so it never locks a quarter by
        /// date.
        /// </summary>
        private static DateTime? _GetLockDate(Report report, ReportQuarter quarter) => quarter switch
        {
            ReportQuarter.Target => report.TargetLockDateApplicable ? report.TargetLockDate : null,
            ReportQuarter.First => report.Quarter1LockDate,
            ReportQuarter.Second => report.Quarter2LockDate,
            ReportQuarter.Third => report.Quarter3LockDate,
            _ => report.Quarter4LockDate,
        };

        /// <summary>
        /// Column-group captions for the section's question types. Types that have no quarter get
        /// an empty caption.
        /// </summary>
        private static string _GetQuarterText(QuestionTypeEnum questionType) => questionType switch
        {
            QuestionTypeEnum.Target => "Target",
            QuestionTypeEnum.First => "First Quarter",
            QuestionTypeEnum.Second => "Second Quarter",
            QuestionTypeEnum.Third => "Third Quarter",
            QuestionTypeEnum.Fourth => "Fourth Quarter",
            _ => "",
        };

        /// <summary>
        /// Copies the request for another section. _GetReportPart uses it to build each section of
        /// a part with the same agency, print and blank settings.
        /// </summary>
        private static ReportSectionParamsDTO _WithSection(ReportSectionParamsDTO p, int sectionId) => new()
        {
            SectionId = sectionId, PartId = p.PartId, ReportId = p.ReportId, AgencyId = p.AgencyId, Blank = p.Blank,
            Printed = p.Printed, FontMultiplier = p.FontMultiplier, Yty = p.Yty, AddAdditionalIndicator = p.AddAdditionalIndicator
        };

        /// <summary>
        /// A heading with no answer type is treated as Integer, for validation, formatting and
        /// storage alike.
        /// </summary>
        private static AnswerTypeEnum _GetAnswerType(Heading heading) => (AnswerTypeEnum?)heading.AnswerTypeId ?? AnswerTypeEnum.Integer;

        /// <summary>
        /// Parsing uses the invariant culture and allows thousands separators, so "1,234.5" gives
        /// 1234.5. Null, empty or unreadable text gives 0, which makes a blank cell count as zero
        /// in comparisons and sums.
        /// </summary>
        private static decimal _ToDecimal(string? text) =>
            decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out var value) ? value : 0;

        /// <summary>
        /// A null or unknown operator throws, and that aborts the whole section build when it comes
        /// from a validator or a warning.
        /// </summary>
        private static bool _Compare(decimal left, ComparisonOperator? op, decimal right) => op switch
        {
            ComparisonOperator.LessThan => left < right,
            ComparisonOperator.GreaterThan => left > right,
            ComparisonOperator.EqualTo => left == right,
            ComparisonOperator.LessThanOrEqualTo => left <= right,
            ComparisonOperator.GreaterThanOrEqualTo => left >= right,
            _ => throw new NotSupportedException("Unknown comparison operator " + op),
        };

        /// <summary>
        /// Whether a group item stands for the cell, read by the group's type as Group.GetValue
        /// reads it.
        /// </summary>
        private static bool _IsCell(Group group, GroupItems2 item, int questionId, int headingId) => (GroupTypeEnum?)group.GroupType switch
        {
            GroupTypeEnum.Questions => item.QuestionId == questionId,
            GroupTypeEnum.Headings => item.HeadingId == headingId,
            _ => item.QuestionId == questionId && item.HeadingId == headingId
        };

        /// <summary>
        /// Returns the first auto-complete whose left group covers the cell; that auto-complete's
        /// right group supplies the cell's value. A group of the Headings type covers every
        /// question in its columns, so one auto-complete can fill a whole column.
        /// </summary>
        private static AutoComplete? _GetAutoComplete(List<AutoComplete> autoCompletes, int questionId, int headingId) =>
            autoCompletes.FirstOrDefault(a => a.LeftGroupNavigation != null && a.RightGroupNavigation != null
                && a.LeftGroupNavigation.GroupItems2s.Any(i => _IsCell(a.LeftGroupNavigation, i, questionId, headingId)));

        /// <summary>
        /// Columns that take answers in a quarter: its own, and those of no quarter.
        /// </summary>
        private static bool _HeadingIsOpen(Heading heading, ReportQuarter quarter) =>
            heading.QuestionType == (int)quarter || heading.QuestionType == (int)QuestionTypeEnum.None || heading.QuestionType == (int)QuestionTypeEnum.GenericCheckboxList;

        /// <summary>
        /// Cells of the grid proper; CFDA and additional-indicator columns have their own inputs.
        /// </summary>
        private static bool _IsGridHeading(Heading heading) =>
            heading.Cfdaballoon != true && heading.HeadingTypeId != (int)HeadingTypeEnum.AdditionalIndicator;

        /// <summary>
        /// Enrolled, target and achieving counts of an FNPI question: the latest enrolled and
        /// achieving columns up to the quarter, and the target column.
        /// </summary>
        private static (decimal Enrolled, decimal Target, decimal Achieving) _GetFnpiValues(List<Heading> headings, ReportQuarter quarter, Func<Heading, decimal> value)
        {
            // Finds the enrolled or achieving column with the highest question type that is not
            // past the quarter, or a column of no quarter. For example, in the Second quarter,
            // enrolled columns for First, Second and Third give the Second-quarter column.
            Heading? Latest(HeadingTypeEnum type) => headings
                .Where(h => h.HeadingTypeId == (int)type && (h.QuestionType <= (int)quarter || h.QuestionType == (int)QuestionTypeEnum.None))
                .OrderByDescending(h => h.QuestionType).FirstOrDefault();
            var enrolled = Latest(HeadingTypeEnum.Enrolled);
            var achieving = Latest(HeadingTypeEnum.Acheiving);
            // The target count is the first Target-quarter column that is not an enrolled column.
            var target = headings.FirstOrDefault(h => h.QuestionType == (int)QuestionTypeEnum.Target && h.HeadingTypeId != (int)HeadingTypeEnum.Enrolled);
            // A column the section lacks counts as 0, so a section without a target column reports
            // a target of 0.
            return (enrolled == null ? 0 : value(enrolled), target == null ? 0 : value(target), achieving == null ? 0 : value(achieving));
        }

        /// <summary>
        /// A section counts as FNPI when any heading is an enrolled or achieving column. Both the
        /// section view (IsModule4A) and the progress report use this test.
        /// </summary>
        private static bool _IsFnpiSection(IEnumerable<Heading> headings) =>
            headings.Any(h => h.HeadingTypeId == (int)HeadingTypeEnum.Enrolled || h.HeadingTypeId == (int)HeadingTypeEnum.Acheiving);

        private (ReportSectionViewModel Model, ReportSectionContent Content) _BuildSection(ReportSectionParamsDTO p, User user, bool forRenderingReport)
        {
            // The resolved agency is written back into p, so the caller's parameter object carries
            // the checked agency afterwards. An unauthorised agency throws here, before anything
            // is loaded.
            p.AgencyId = _GetAgencyId(user, p.AgencyId);
            var isAggregate = _IsAggregate(user, p.AgencyId.Value);
            // Loads the section's rows for the agency; c.AgencyId and c.Section are used from here
            // on.
            var c = _GetReportContent(p, user, isAggregate);
            var section = c.Section;
            var report = section.Part.Report;
            var permission = _GetPartPermission(user, section.PartId);
            // The part permission is checked even for reading: a plain user without access to the
            // part gets an exception rather than a readonly view.
            if (permission == UserPermissionLevel.NoAccess) throw new Exception("Invalid Permissions");

            c.Agency = _context.Agencies.Single(a => a.AgencyId == c.AgencyId);
            c.IsAggregate = isAggregate;
            // An agency can have several override rows for a report. Any active one reopens locked
            // quarters and sends saves to the override fields, and any pending one blocks editing.
            var overrideStatuses = _context.Overrides.Where(o => o.AgencyId == c.AgencyId && o.ReportId == report.ReportId).Select(o => o.Status).ToList();
            c.HasActiveOverride = overrideStatuses.Contains((int)OverrideStatus.Active);
            var hasPendingOverride = overrideStatuses.Contains((int)OverrideStatus.PendingMelbenexReview);
            var currentQuarter = (ReportQuarter)report.CurrentQuarter;
            // With an active override and a passed fourth-quarter lock date this is Fourth,
            // whatever the report's current quarter is.
            c.ValidationQuarter = GetValidationQuarter(currentQuarter, c.HasActiveOverride, report.Quarter4LockDate);
            // Looks for a submission date for the validation quarter. A missing view row or a null
            // date both count as not submitted.
            var submitted = _context.VWReportSubmissionDates.SingleOrDefault(v => v.AgencyId == c.AgencyId && v.ReportId == report.ReportId)?.GetSubmissionDate(c.ValidationQuarter) != null;
            // An active override lifts both kinds of lock: the submission and the lock date.
            var locked = !c.HasActiveOverride && (submitted || _GetLockDate(report, c.ValidationQuarter) < DateTime.Now);
            // Editing is blocked for aggregate views, printed or blank output, anything short of
            // write permission, an admin-locked report, a pending override, an agency that is not
            // a reporting entity, and another agency's section. Answers are always saved to the
            // user's own agency, so the last condition keeps a viewed agency's data from being
            // changed.
            c.EditBlocked = isAggregate || p.Printed || p.Blank || permission != UserPermissionLevel.WriteAccess || report.AdminLock == true
                || hasPendingOverride || !c.Agency.IsReportingEntity(report.ReportId) || c.AgencyId != user.AgencyId;
            c.Readonly = c.EditBlocked || locked;
            if (p.Blank)
            {
                // A blank form drops this year's answers, the cross-section answers, last year's
                // answers and the notes after loading, so every cell, note and year-to-year value
                // renders empty.
                c.Answers = c.CrossSectionValidationAnswers = c.PreviousYearAnswers = [];
                c.Notes = [];
            }

            var modified = _context.SectionModifieds.SingleOrDefault(m => m.SectionId == section.SectionId && m.AgencyId == c.AgencyId && m.Quarter == (int)c.ValidationQuarter);
            var completed = _context.SectionCompleteds.SingleOrDefault(s => s.SectionId == section.SectionId && s.AgencyId == c.AgencyId);
            // The section shows as saved only when the quarter's modification was valid and the
            // completion is at least as recent. SaveSection stores the modification's own date on
            // the completion, so a later answer save (a newer modified date) makes it incomplete
            // again.
            var sectionComplete = modified?.Valid == true && completed != null && completed.Date >= modified.Date;
            // Errors are never shown on blank or printed output. When rendering a report, they are
            // shown only once the section has been modified in the validation quarter.
            var showErrors = !p.Blank && !p.Printed && (!forRenderingReport || modified != null);
            // The next section is the next one by order in the same part, or else the first
            // section of a later part. Example: the last section of the part with LinkOrder 2
            // leads to the first section of the part with LinkOrder 3, and the report's last
            // section gets 0 and "".
            var nextSection = _context.Sections.Include(s => s.Part)
                .Where(s => s.Part.ReportId == report.ReportId && (s.PartId == section.PartId ? s.Sorder > section.Sorder : s.Part.LinkOrder > section.Part.LinkOrder))
                .OrderBy(s => s.Part.LinkOrder).ThenBy(s => s.Sorder).FirstOrDefault();
            var livingWage = _context.LivingWageDefinitions.FirstOrDefault(l => l.AgencyId == c.AgencyId && l.ReportId == report.ReportId && l.SectionId == section.SectionId);
            // CFDA and additional-indicator columns are left out of the grid and rendered as their
            // own inputs below.
            var gridHeadings = c.Headings.Where(_IsGridHeading).ToList();
            // CFDA numbers are formatted with three decimals, so 93.6 becomes "93.600". Numbers
            // starting "93." go to OtherHhsCfdas and the rest to Cfdas, while the validity check
            // below uses the full list.
            var cfdaNumbers = c.Cfdas.Select(x => x.Cfdanumber1.ToString("00.000", CultureInfo.InvariantCulture)).ToList();

            var model = new ReportSectionViewModel
            {
                ReportSectionHeadings = c.QuestionTypes.Select(_GetQuarterText).ToList(),
                FourthQuarterOnly = c.QuestionTypes.Count > 0 && c.QuestionTypes.All(q => q == QuestionTypeEnum.Fourth),
                AgencyIsReportingEntity = c.Agency.IsReportingEntity(report.ReportId),
                AgencyIsReportingEntityForPreviousReport = c.Agency.IsReportingEntity(c.PreviousReport?.ReportId),
                Readonly = c.Readonly,
                Blank = p.Blank,
                Printed = p.Printed,
                IsAggregate = isAggregate,
                PreviousYearDataAvailable = c.PreviousYearAnswers.Any(),
                Messages = [],
                HelpText = section.HelpText ?? "",
                HelpPopupContents = string.Join("<br/>", c.Headings.Where(h => !string.IsNullOrEmpty(h.HelpText)).Select(h => $"<b>{h.Htext}</b>: {h.HelpText}")),
                PartHeaderText = section.Part.Ptext ?? "",
                PartName = section.Part.LinkName ?? "",
                SectionHeaderText = section.Stext ?? "",
                SectionName = section.Sname ?? "",
                SectionLinkName = section.LinkName ?? "",
                IsAgencyCapacitySection = (section.Sname ?? "").Contains("Agency Capacity", StringComparison.OrdinalIgnoreCase),
                NextSectionId = nextSection?.SectionId ?? 0,
                NextSectionName = nextSection?.Sname ?? "",
                FontMultiplier = p.FontMultiplier ?? 1,
                SaveLabelText = sectionComplete ? "Section Saved" : "Save Section",
                LivingWageDefinition = livingWage?.Definition ?? "",
                IsFourthQuarter = c.ValidationQuarter == ReportQuarter.Fourth,
                IsModule4A = _IsFnpiSection(c.Headings),
                IsNarrativeSection = section.SectionType == (int)SectionTypeEnum.Narrative,
                Cfdas = cfdaNumbers.Where(n => !n.StartsWith("93.")).ToList(),
                OtherHhsCfdas = cfdaNumbers.Where(n => n.StartsWith("93.")).ToList(),
                Questions = [],
                NarrativeQuestions = [],
                ReportName = report.Name ?? "",
                PreviousReportName = c.PreviousReport?.Name ?? "",
                LoggedInUserName = user.GetFullName(),
                AgencyName = c.Agency.AgencyName ?? "",
                Filename = $"{c.Agency.GetShortName(report.WorkTypeId ?? (int)WorkTypeEnum.CSBG)} {report.Name} {section.LinkName}".Trim() + ".pdf",
                LoggedInUserIsSystemAdmin = user.IsUserType(UserTypeEnum.SystemAdministrator),
            };
            // Shows the section-unavailable popup when a section whose columns are all
            // fourth-quarter is opened on screen outside the fourth quarter.
            model.ShowSectionUnavailblePopup = !p.Printed && !p.Blank && model.FourthQuarterOnly && !model.IsFourthQuarter;
            // False only when an FNPI section is printed with answers; blank forms and on-screen
            // views both set it.
            model.Module4AWriteFullQuestionForNonReported = model.IsModule4A && (p.Blank || !p.Printed);

            // Validators and auto-completes may refer to cells of other sections. So the value
            // lookups get this section's rows merged with the cross-section rows, with duplicates
            // removed by id.
            var allQuestions = c.Questions.Concat(c.CrossSectionValidationQuestions).DistinctBy(q => q.QuestionId).ToList();
            var allHeadings = c.Headings.Concat(c.CrossSectionValidationHeadings).DistinctBy(h => h.HeadingId).ToList();
            var allAnswers = c.Answers.Concat(c.CrossSectionValidationAnswers.Where(a => !c.Answers.Contains(a))).ToList();
            // Returns a cell's text value. An auto-complete wins unless the form is blank. An
            // aggregate view pools all agencies but shows text columns empty. Otherwise it returns
            // the stored answer, read through the override fields when an override is active.
            string Value(Question q, Heading h)
            {
                var autoComplete = _GetAutoComplete(c.AutoCompletes, q.QuestionId, h.HeadingId);
                if (autoComplete != null && !p.Blank)
                    return autoComplete.RightGroupNavigation!.GetValue(h.HeadingId, q.QuestionId, allQuestions, allHeadings, allAnswers, c.HasActiveOverride, c.AutoCompletes, isAggregate).ToString(CultureInfo.InvariantCulture);
                if (isAggregate)
                    return _GetAnswerType(h) == AnswerTypeEnum.Text ? "" : h.GetAggregateAnswer(q, c.Questions, c.Headings, c.AutoCompletes, c.Answers);
                return Heading.GetAnswerText(c.Answers.FirstOrDefault(a => a.QuestionId == q.QuestionId && a.HeadingId == h.HeadingId), c.HasActiveOverride);
            }

            // Narrative sections have no grid and no validators. Each question gets one text box
            // and any number of checkboxes, and the section always counts as valid.
            if (model.IsNarrativeSection)
            {
                foreach (var q in c.Questions)
                {
                    // The text box uses the section's first text column; a section without one
                    // gives questions with no text box.
                    var textHeading = c.Headings.FirstOrDefault(h => _GetAnswerType(h) == AnswerTypeEnum.Text);
                    model.NarrativeQuestions.Add(new ReportNarrativeQuestionViewModel
                    {
                        QuestionId = q.QuestionId,
                        QuestionText = q.Qtext ?? "",
                        HelpText = q.HelpText ?? "",
                        Textbox = textHeading == null ? null : new NarrativeQuestionTextViewModel
                        {
                            HeadingId = textHeading.HeadingId,
                            MaxLength = int.TryParse(textHeading.MaxLength, out var maxLength) ? maxLength : 0,
                            Answer = Value(q, textHeading),
                            ClientElementId = $"q{q.QuestionId}h{textHeading.HeadingId}"
                        },
                        Checkboxes = c.Headings.Where(h => _GetAnswerType(h) == AnswerTypeEnum.CheckBox || h.QuestionType == (int)QuestionTypeEnum.GenericCheckboxList)
                            .Select(h => new NarrativeQuestionCheckboxViewModel { HeadingId = h.HeadingId, Text = h.Htext ?? "", IsChecked = _ToDecimal(Value(q, h)) > 0, ClientElementId = $"q{q.QuestionId}h{h.HeadingId}" })
                            .ToList()
                    });
                }
                // A narrative section is always valid and returns before the CFDA, validator and
                // year-to-year steps.
                model.SectionIsValid = true;
                return (model, c);
            }

            var cfdaHeading = c.Headings.FirstOrDefault(h => h.Cfdaballoon == true);
            var additionalIndicatorHeading = c.Headings.FirstOrDefault(h => h.HeadingTypeId == (int)HeadingTypeEnum.AdditionalIndicator);
            var errors = new List<(int QuestionId, int HeadingId, ValidationErrorSeverityLevel Severity, string Message)>();
            // Validators are checked only on grid columns that take answers in the validation
            // quarter, so an error in a closed quarter's column never blocks saving.
            var checkedHeadings = gridHeadings.Where(h => _HeadingIsOpen(h, c.ValidationQuarter)).ToList();
            // Every validator is tried against every question and open column whose cell lies in
            // its left group. Validators missing either group are skipped.
            foreach (var validator in c.Validators.Where(v => v.LeftGroupNavigation != null && v.RightGroupNavigation != null))
                foreach (var q in c.Questions)
                    foreach (var h in checkedHeadings.Where(h => validator.LeftGroupNavigation!.GroupItems2s.Any(i => _IsCell(validator.LeftGroupNavigation, i, q.QuestionId, h.HeadingId))))
                    {
                        // Both sides use the same cell as their reference point; what each side
                        // evaluates to depends on the group's type and items in Group.GetValue.
                        var left = validator.LeftGroupNavigation!.GetValue(h.HeadingId, q.QuestionId, allQuestions, allHeadings, allAnswers, c.HasActiveOverride, c.AutoCompletes, isAggregate);
                        var right = validator.RightGroupNavigation!.GetValue(h.HeadingId, q.QuestionId, allQuestions, allHeadings, allAnswers, c.HasActiveOverride, c.AutoCompletes, isAggregate);
                        // A cell fails when "left operator right" is false. For example, with a
                        // LessThanOrEqualTo operator, left 12 and right 10, the cell gets the
                        // validator's message, at Fatal severity when none is set.
                        if (!_Compare(left, (ComparisonOperator?)validator.Operator, right))
                            errors.Add((q.QuestionId, h.HeadingId, (ValidationErrorSeverityLevel?)validator.Severity ?? ValidationErrorSeverityLevel.Fatal, validator.ErrorMessage ?? ""));
                    }

            // Becomes false when any question has a fatal error, a requires-note error without a
            // note, or values without the living wage definition it needs.
            var sectionIsValid = true;
            foreach (var q in c.Questions)
            {
                // Each question has at most two notes that matter here: the general note and the
                // year-to-year note, told apart by IsYtyNote.
                var note = c.Notes.FirstOrDefault(n => n.QuestionId == q.QuestionId && !n.IsYtyNote)?.Note ?? "";
                var sendBackItem = c.SendBackItems.FirstOrDefault(s => s.QuestionId == q.QuestionId);
                var questionModel = new ReportQuestionViewModel
                {
                    QuestionId = q.QuestionId,
                    QuestionContainerElementId = $"question{q.QuestionId}",
                    Order = q.Qorder ?? 0,
                    QuestionText = q.Qtext ?? "",
                    XmlTagName = q.XmltagName ?? "",
                    Note = note,
                    YtyNote = c.Notes.FirstOrDefault(n => n.QuestionId == q.QuestionId && n.IsYtyNote)?.Note ?? "",
                    HelpText = q.HelpText ?? "",
                    HelpPopupContents = q.HelpText ?? "",
                    RequiresLivingWageDefinition = q.RequiresLivingWageDefinition == true,
                    LivingWageDefinitionInputClientElementId = $"livingWageDefinition{section.SectionId}",
                    AdditionalDetailsCellClientId = $"details{q.QuestionId}",
                    QuestionTextCellElementId = $"questionText{q.QuestionId}",
                    IsSendBackItem = sendBackItem != null,
                    UpdatedSendBackItem = sendBackItem?.Updated == true,
                    Cells = []
                };
                // One cell per question type in the order of c.QuestionTypes, each holding that
                // type's grid columns as inputs. Grid columns whose type is not in that list are
                // not shown.
                foreach (var questionType in c.QuestionTypes)
                {
                    var cell = new ReportCellViewModel { Inputs = [] };
                    // Each input gathers its value, its errors and its readonly state from the
                    // steps above.
                    foreach (var h in gridHeadings.Where(h => h.QuestionType == (int)questionType))
                    {
                        // An auto-completed input is readonly and, in SaveSectionAnswer, refused.
                        // _StoreAutoCompletedAnswers writes its computed value instead.
                        var isAutoCompleted = _GetAutoComplete(c.AutoCompletes, q.QuestionId, h.HeadingId) != null;
                        var rawAnswer = Value(q, h);
                        var cellErrors = errors.Where(e => e.QuestionId == q.QuestionId && e.HeadingId == h.HeadingId).ToList();
                        // Warnings are checked only for non-empty answers. The answer text is
                        // compared as a decimal, so a text answer counts as 0.
                        var warning = !string.IsNullOrEmpty(rawAnswer) && c.ValidationWarnings.Any(w => w.QuestionId == q.QuestionId && w.HeadingId == h.HeadingId && _WarningApplies(w, _ToDecimal(rawAnswer)));
                        // Inputs are readonly when the section is readonly, the cell is
                        // auto-completed, the column belongs to another quarter, or the cell is
                        // disabled. Integer answers show with grouping and up to two decimals
                        // ("1234" gives "1,234"), and percentages gain a "%" ("45.5" gives
                        // "45.5%").
                        var input = new ReportInputViewModel
                        {
                            HeadingId = h.HeadingId,
                            HeadingText = h.Htext ?? "",
                            HeadingType = h.HeadingTypeId,
                            QuestionType = h.QuestionType,
                            IsReadonly = c.Readonly || isAutoCompleted || !_HeadingIsOpen(h, c.ValidationQuarter) || c.DisabledCells.Any(d => d.QuestionId == q.QuestionId && d.HeadingId == h.HeadingId),
                            ClientElementId = $"q{q.QuestionId}h{h.HeadingId}",
                            RawAnswer = rawAnswer,
                            Answer = _GetAnswerType(h) switch
                            {
                                AnswerTypeEnum.Integer when rawAnswer != "" => _ToDecimal(rawAnswer).ToString("#,0.##", CultureInfo.InvariantCulture),
                                AnswerTypeEnum.Percent when rawAnswer != "" => _ToDecimal(rawAnswer).ToString("0.##", CultureInfo.InvariantCulture) + "%",
                                _ => rawAnswer
                            },
                            IsAutoCompleted = isAutoCompleted,
                            AnswerType = _GetAnswerType(h).ToString(),
                            HasValidationWarning = warning,
                            HasInformationalValidationError = cellErrors.Any(e => e.Severity == ValidationErrorSeverityLevel.Informational),
                            HasRequiresNoteValidationError = cellErrors.Any(e => e.Severity == ValidationErrorSeverityLevel.RequiresNote),
                            HasFatalValidationError = cellErrors.Any(e => e.Severity == ValidationErrorSeverityLevel.Fatal),
                            Tooltip = h.HelpText ?? "",
                            ErrorMessage = string.Join(" ", cellErrors.Select(e => e.Message).Distinct())
                        };
                        // Errors are computed in every mode but shown only when showErrors allows.
                        input.ShowValidationError = showErrors && cellErrors.Any();
                        // In an agency capacity section, fatal errors are also flagged separately
                        // on the input.
                        input.AgencyCapacityError = model.IsAgencyCapacitySection && input.HasFatalValidationError;
                        cell.Inputs.Add(input);
                    }
                    questionModel.Cells.Add(cell);
                }
                var inputs = questionModel.Cells.SelectMany(x => x.Inputs).ToList();
                // The question-level flags summarise its inputs. HasInputs is false when every
                // input is readonly, and HasValues is true when any input has text.
                questionModel.HasValidationWarning = inputs.Any(i => i.HasValidationWarning);
                // A requires-note error counts at question level only while the question's general
                // note is empty; writing a note clears it.
                questionModel.HasRequiresNoteValidationError = inputs.Any(i => i.HasRequiresNoteValidationError) && note == "";
                questionModel.IsAutoCompleted = inputs.Any(i => i.IsAutoCompleted);
                questionModel.HasInputs = inputs.Any(i => !i.IsReadonly);
                questionModel.HasValues = inputs.Any(i => !string.IsNullOrEmpty(i.RawAnswer));
                if (model.IsModule4A)
                {
                    // Works with this question's values (aggregate or stored, as Value decides) up
                    // to the validation quarter.
                    var fnpi = _GetFnpiValues(c.Headings, c.ValidationQuarter, h => _ToDecimal(Value(q, h)));
                    // Flags target, enrolled and achieving all being equal and above zero.
                    // 10/10/10 is flagged, while 0/0/0 and 10/10/8 are not.
                    questionModel.HasTargetEqualsEnrolledEqualsAcheivingWarning = fnpi.Target > 0 && fnpi.Target == fnpi.Enrolled && fnpi.Enrolled == fnpi.Achieving;
                }
                if (cfdaHeading != null)
                {
                    questionModel.CfdaHeadingId = cfdaHeading.HeadingId;
                    // The CFDA answer is compared as text with the formatted list, so "93.600"
                    // matches but "93.6" does not and is shown as invalid.
                    questionModel.CfdaAnswer = Value(q, cfdaHeading);
                    questionModel.OtherHhsCfda = model.OtherHhsCfdas.Contains(questionModel.CfdaAnswer);
                    questionModel.CfdaAnswerIsValid = questionModel.CfdaAnswer == "" || cfdaNumbers.Contains(questionModel.CfdaAnswer);
                    questionModel.CfdaAnswerTooltip = cfdaHeading.HelpText ?? "";
                    questionModel.CfdaAnswerErrorMessage = questionModel.CfdaAnswerIsValid ? "" : "Enter a CFDA number from the list.";
                    questionModel.CfdaInputClientElementId = $"q{q.QuestionId}h{cfdaHeading.HeadingId}";
                    // The CFDA input follows only the section's readonly flag; auto-completes and
                    // disabled cells do not apply to it.
                    questionModel.CfdaInputIsReadonly = c.Readonly;
                }
                if (additionalIndicatorHeading != null)
                {
                    questionModel.IsAvailableAdditionalIndicator = true;
                    questionModel.AdditionalIndicatorHeadingId = additionalIndicatorHeading.HeadingId;
                    questionModel.AdditionalIndicatorAnswer = Value(q, additionalIndicatorHeading);
                    // The additional-indicator input is shown when it has an answer or when the
                    // request asks to add one.
                    questionModel.IsVisibleAdditionalIndicator = questionModel.AdditionalIndicatorAnswer != "" || p.AddAdditionalIndicator;
                    questionModel.AdditionalIndicatorAnswerIsValid = true;
                    questionModel.AdditionalIndicatorAnswerTooltip = additionalIndicatorHeading.HelpText ?? "";
                    questionModel.AdditionalIndicatorAnswerErrorMessage = "";
                    questionModel.AdditionalIndicatorInputClientElementId = $"q{q.QuestionId}h{additionalIndicatorHeading.HeadingId}";
                    questionModel.AdditionalIndicatorInputIsReadonly = c.Readonly;
                    // In an agency capacity section, an additional indicator that is shown but
                    // left empty is flagged.
                    questionModel.AdditionalIndicatorAgencyCapacityError = model.IsAgencyCapacitySection && questionModel.IsVisibleAdditionalIndicator && questionModel.AdditionalIndicatorAnswer == "";
                }
                // Fills the question's year-to-year comparison from the same cell values the grid
                // shows.
                _SetYty(questionModel, q, c, h => _ToDecimal(Value(q, h)));

                // Fatal errors, unmet note requirements and a missing living wage definition make
                // the section invalid; warnings and informational errors do not.
                if (inputs.Any(i => i.HasFatalValidationError) || questionModel.HasRequiresNoteValidationError || (questionModel.RequiresLivingWageDefinition && questionModel.HasValues && model.LivingWageDefinition == ""))
                    sectionIsValid = false;
                if (questionModel.RequiresLivingWageDefinition && questionModel.HasValues && model.LivingWageDefinition == "")
                    model.Messages.Add("Enter the agency's living wage definition.");
                // && binds tighter than ||, so this adds every fatal message, and requires-note
                // messages only while the note is empty.
                model.Messages.AddRange(inputs.Where(i => i.HasFatalValidationError || i.HasRequiresNoteValidationError && note == "").Select(i => i.ErrorMessage));
                model.Questions.Add(questionModel);
            }
            // Removes empty messages, such as those of validators with no text, and duplicates of
            // the same message coming from several cells.
            model.Messages = model.Messages.Where(m => m != "").Distinct().ToList();
            model.SectionIsValid = sectionIsValid;
            return (model, c);
        }

        /// <summary>
        /// A warning holds when the answer meets its first condition, joined with the second
        /// (if any) by the logical operator.
        /// </summary>
        private static bool _WarningApplies(ValidationWarning warning, decimal answer)
        {
            // A null comparison value counts as 0, and a null operator throws through _Compare.
            var first = _Compare(answer, (ComparisonOperator?)warning.Operator1, warning.Value1 ?? 0);
            // A second condition takes part only when both its operator and the logical operator
            // are set.
            if (warning.Operator2 == null || warning.LogicalOperator == null) return first;
            var second = _Compare(answer, (ComparisonOperator?)warning.Operator2, warning.Value2 ?? 0);
            // Any logical operator other than And joins as Or. For example, "> 100 Or < 0" holds
            // for 150 and -5 but not for 50.
            return warning.LogicalOperator == (int)LogicalOperatorEnum.And ? first && second : first || second;
        }

        /// <summary>
        /// Compares this year's mapped cell with last year's. A value that appears from nothing or
        /// drops to nothing is flagged for explanation.
        /// </summary>
        private static void _SetYty(ReportQuestionViewModel model, Question question, ReportSectionContent c, Func<Heading, decimal> value)
        {
            // Year-to-year maps link this question's cells to last year's question and heading
            // ids.
            var maps = c.YtyMaps.Where(m => m.ThisQuestionId == question.QuestionId).ToList();
            // For aggregate views, last year's value is pooled across agencies the way this year's
            // aggregate cells are. Otherwise the matching rows of last year's answers are summed,
            // read without override fields.
            decimal Previous(CoposYtyMap map)
            {
                var heading = c.PreviousYearHeadings.FirstOrDefault(h => h.HeadingId == map.LastHeadingId);
                var previousQuestion = c.PreviousYearQuestions.FirstOrDefault(q => q.QuestionId == map.LastQuestionId);
                if (c.IsAggregate && heading != null && previousQuestion != null)
                    return _ToDecimal(heading.GetAggregateAnswer(previousQuestion, c.PreviousYearQuestions, c.PreviousYearHeadings, c.PreviousYearAutoCompletes, c.PreviousYearAnswers));
                return c.PreviousYearAnswers.Where(a => a.QuestionId == map.LastQuestionId && a.HeadingId == map.LastHeadingId).Sum(a => _ToDecimal(Heading.GetAnswerText(a, false)));
            }
            // Variance is the change relative to last year, as a whole percentage. Example: 200
            // last year and 250 now gives 0.25, shown as 25 percent. A zero last year gives "0%"
            // when both are zero and "N/A" otherwise.
            string Variance(decimal previous, decimal current) =>
                previous == 0 ? (current == 0 ? "0%" : "N/A") : ((current - previous) / previous).ToString("P0", CultureInfo.InvariantCulture);
            Heading? ThisHeading(CoposYtyMap map) => c.Headings.FirstOrDefault(h => h.HeadingId == map.ThisHeadingId);

            // A map into a second-quarter column is handled apart. The main comparison uses the
            // first other map, or the second-quarter map when it is the only one.
            var secondQuarterMap = maps.FirstOrDefault(m => ThisHeading(m)?.QuestionType == (int)QuestionTypeEnum.Second);
            var map = maps.FirstOrDefault(m => m != secondQuarterMap) ?? secondQuarterMap;
            // With no map, or a map whose column is not in this section's headings, the question
            // shows no year-to-year block.
            if (map == null || ThisHeading(map) == null) return;
            var previousValue = Previous(map);
            var currentValue = value(ThisHeading(map)!);
            model.HasYtyMap = true;
            model.YtyMapHeadingText = ThisHeading(map)!.Htext ?? "";
            model.YtyMapPreviousYearHeadingText = c.PreviousYearHeadings.FirstOrDefault(h => h.HeadingId == map.LastHeadingId)?.Htext ?? "";
            model.YtyContainerClientElementId = $"yty{question.QuestionId}";
            model.YtyVarianceInputClientElementId = $"ytyVariance{question.QuestionId}";
            model.YtyValueInputClientElementId = $"ytyValue{question.QuestionId}";
            model.PreviousYearsValue = previousValue.ToString("#,0.##", CultureInfo.InvariantCulture);
            model.CurrentYearValue = currentValue.ToString("#,0.##", CultureInfo.InvariantCulture);
            model.YtyChange = (currentValue - previousValue).ToString("#,0.##", CultureInfo.InvariantCulture);
            model.YtyVariance = Variance(previousValue, currentValue);
            // Warns when exactly one of the two years is zero. 0 then 5 warns, 0 then 0 does not,
            // and 200 then 250 does not.
            model.YtyVarianceWarning = (previousValue == 0) != (currentValue == 0);
            // The second-quarter comparison is added only when it is a separate map from the main
            // one.
            if (secondQuarterMap != null && secondQuarterMap != map && ThisHeading(secondQuarterMap) != null)
            {
                var previousSecondQuarter = Previous(secondQuarterMap);
                model.HasSecondQuarterYtyMap = true;
                model.PreviousYearsSecondQuarterValue = previousSecondQuarter.ToString("#,0.##", CultureInfo.InvariantCulture);
                model.YtySecondQuarterValueInputClientElementId = $"ytySecondQuarterValue{question.QuestionId}";
                model.YtyVarianceSecondQuarter = Variance(previousSecondQuarter, value(ThisHeading(secondQuarterMap)!));
                model.YtyVarianceSecondQuarterInputClientElementId = $"ytySecondQuarterVariance{question.QuestionId}";
            }
        }

        public ReportSectionViewModel GetReportSectionViewModel(ReportSectionParamsDTO reportSectionParams, bool forRenderingReport, Guid userLoginGuid)
        {
            var loggedInUser = _GetLoggedInUser(userLoginGuid);
            if (reportSectionParams.InitiativeId != null)
            {
                var initiative = _context.M3CommunityLevelInitiatives.Single(i => i.Id == reportSectionParams.InitiativeId);
                _GetAgencyId(loggedInUser, initiative.AgencyId);
                // The initiative path needs ReportId in the request; a null one throws at the
                // cast.
                return _GetInitiativeSectionViewModel(initiative, (int)reportSectionParams.ReportId!, loggedInUser, reportSectionParams.Blank);
            }
            // Builds in viewing mode; with forRenderingReport set, errors show only after the
            // section has been modified.
            return _BuildSection(reportSectionParams, loggedInUser, forRenderingReport).Model;
        }

        public ReportPartViewModel GetReportPartViewModel(ReportSectionParamsDTO reportSectionParams, Guid userLoginGuid)
        {
            var loggedInUser = _GetLoggedInUser(userLoginGuid);
            // Single throws when the part does not exist.
            var part = _context.Parts.Include(p => p.Report).Single(p => p.PartId == reportSectionParams.PartId);
            return _GetReportPart(part, reportSectionParams, loggedInUser);
        }

        /// <summary>
        /// A part's sections in order; a part with no sections holds the agency's initiatives (or
        /// only the one asked for).
        /// </summary>
        private ReportPartViewModel _GetReportPart(Part part, ReportSectionParamsDTO p, User loggedInUser)
        {
            // The agency is checked once here and again inside each section build.
            var agencyId = _GetAgencyId(loggedInUser, p.AgencyId);
            var agency = _context.Agencies.Single(a => a.AgencyId == agencyId);
            // Each section is built fully, as for printing a report, in the part's section order.
            var sectionIds = _context.Sections.Where(s => s.PartId == part.PartId).OrderBy(s => s.Sorder).Select(s => s.SectionId).ToList();
            var model = new ReportPartViewModel
            {
                ReportSections = sectionIds.Select(id => _BuildSection(_WithSection(p, id), loggedInUser, true).Model).ToList(),
                InitiativeDetails = [],
                InitiativeReports = [],
                ReportName = part.Report.Name ?? "",
                LoggedInUserName = loggedInUser.GetFullName(),
                AgencyName = agency.AgencyName ?? "",
                Filename = $"{agency.GetShortName(part.Report.WorkTypeId ?? (int)WorkTypeEnum.CSBG)} {part.Report.Name} {part.LinkName}".Trim() + ".pdf",
                GeneratedOn = DateTime.Now.ToString("MM/dd/yyyy h:mm tt", CultureInfo.InvariantCulture)
            };
            // A part with sections returns here unless a single initiative is asked for. A part
            // without sections, or a request naming an initiative, goes on to the initiative
            // pages.
            if (sectionIds.Any() && p.InitiativeId == null) return model;

            // Takes the agency's initiatives that are not disposed, by name, or only the requested
            // one when it belongs to the agency.
            var initiatives = _context.M3CommunityLevelInitiatives
                .Where(i => i.AgencyId == agencyId && i.Disposed != 1 && (p.InitiativeId == null || i.Id == p.InitiativeId))
                .OrderBy(i => i.InitiativeName).ToList();
            foreach (var initiative in initiatives)
            {
                // When several detail rows exist for the initiative and report, the one with the
                // highest id is used.
                var detail = _context.M3CommunityDetails.Where(d => d.InitiativeId == initiative.Id && d.ReportId == part.ReportId).OrderByDescending(d => d.Id).FirstOrDefault();
                model.InitiativeDetails.Add(new InitiativeDetailsViewModel
                {
                    Initiative = new InitiativeDTO
                    {
                        InitiativeId = initiative.Id, AgencyId = agencyId, AgencyName = agency.AgencyName, ReportId = (int)part.ReportId!, ReportName = part.Report.Name,
                        InitiativeName = initiative.InitiativeName, StartDate = initiative.StartDate, ProjectYear = initiative.GetProjectYear(part.Report),
                        Problem = detail?.Problem, Goal = detail?.Goal, Impact = detail?.Impact, Lesson = detail?.Lesson, NonReportable = detail?.NonReportable == true,
                        IncludesCsbgFunds = detail?.IncludesCsbgFunds, IncludesCaresFunds = detail?.IncludesCaresFunds, IncludesDisasterSupplementalFunds = detail?.IncludesDisasterSupplementalFunds,
                        DetailsValid = detail?.Completed == true, DetailsLastSaved = detail?.LastModifiedDate
                    },
                    IsReadonly = true,
                    DetailsValid = detail?.Completed == true,
                    Filename = model.Filename
                });
                // Each initiative also gets its indicator report, blank when the request asks for
                // a blank form.
                model.InitiativeReports.Add(_GetInitiativeSectionViewModel(initiative, (int)part.ReportId!, loggedInUser, p.Blank));
            }
            return model;
        }

        public FullReportViewModel GetFullReportViewModel(ReportSectionParamsDTO reportSectionParams, Guid userLoginGuid)
        {
            var loggedInUser = _GetLoggedInUser(userLoginGuid);
            var agencyId = _GetAgencyId(loggedInUser, reportSectionParams.AgencyId);
            var agency = _context.Agencies.Single(a => a.AgencyId == agencyId);
            var report = _context.Reports.Single(r => r.ReportId == reportSectionParams.ReportId);
            // Parts the user cannot reach are dropped before building, so a plain user's full
            // report leaves them out rather than throwing in _BuildSection. The permission test
            // runs in memory after loading.
            var parts = _context.Parts.Include(p => p.Report).Where(p => p.ReportId == report.ReportId).OrderBy(p => p.LinkOrder).ToList()
                .Where(p => _GetPartPermission(loggedInUser, p.PartId) != UserPermissionLevel.NoAccess).ToList();
            return new FullReportViewModel
            {
                Parts = parts.Select(p => _GetReportPart(p, reportSectionParams, loggedInUser)).ToList(),
                ReportName = report.Name ?? "",
                LoggedInUserName = loggedInUser.GetFullName(),
                AgencyName = agency.AgencyName ?? "",
                Filename = $"{agency.GetShortName(report.WorkTypeId ?? (int)WorkTypeEnum.CSBG)} {report.Name}".Trim() + (reportSectionParams.Blank ? " Blank" : "") + ".pdf",
                GeneratedOn = DateTime.Now.ToString("MM/dd/yyyy h:mm tt", CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        /// An answer that its column's type can't hold is refused: the section comes back with the
        /// cell's error and nothing stored. A stored answer marks the section modified for the
        /// quarter, refreshes the cells that auto-completes fill and marks a sent-back question
        /// updated. Answers from the work plan are target numbers.
        /// </summary>
        public ReportSectionViewModel SaveSectionAnswer(bool viaWorkPlan, SaveSectionAnswerDTO saveSectionAnswer, Guid userLoginGuid)
        {
            var loggedInUser = _GetLoggedInUser(userLoginGuid);
            // The question and heading are looked up with Single, so unknown ids throw. A heading
            // from another section throws too, because it must belong to the question's section.
            var question = _context.Questions.Include(q => q.Section).ThenInclude(s => s.Part).Single(q => q.QuestionId == saveSectionAnswer.QuestionId);
            var heading = _context.Headings.Single(h => h.HeadingId == saveSectionAnswer.HeadingId && h.SectionId == question.SectionId);
            // Answers are always saved for the user's own agency, whatever agency the screen was
            // showing.
            var sectionParams = new ReportSectionParamsDTO { SectionId = question.SectionId, ReportId = question.Section!.Part.ReportId, AgencyId = loggedInUser.AgencyId };
            var (model, c) = _BuildSection(sectionParams, loggedInUser, false);
            // Work-plan answers go to the target quarter. Everything else goes to the quarter
            // being validated.
            var quarter = viaWorkPlan ? ReportQuarter.Target : c.ValidationQuarter;
            // A work-plan save is refused only for EditBlocked, so it still works after the
            // quarter's lock. Any save is refused for a column closed to its quarter, a disabled
            // cell or an auto-completed cell.
            var refused = (viaWorkPlan ? c.EditBlocked : c.Readonly)
                || !_HeadingIsOpen(heading, quarter)
                || c.DisabledCells.Any(d => d.QuestionId == question.QuestionId && d.HeadingId == heading.HeadingId)
                || _GetAutoComplete(c.AutoCompletes, question.QuestionId, heading.HeadingId) != null;
            // The answer is trimmed before checking, so "  12 " is checked and stored as "12".
            var error = refused ? "This answer can't be changed." : _GetAnswerError(heading, saveSectionAnswer.Answer?.Trim() ?? "");
            if (error != null)
            {
                // On refusal or a type error nothing is stored. The section just built is returned
                // with the typed text and the error on that cell, and with the message first in
                // the list.
                var input = model.Questions.SelectMany(q => q.Cells).SelectMany(x => x.Inputs).FirstOrDefault(i => i.ClientElementId == $"q{question.QuestionId}h{heading.HeadingId}");
                if (input != null)
                {
                    input.RawAnswer = saveSectionAnswer.Answer;
                    input.ErrorMessage = error;
                    input.HasFatalValidationError = input.ShowValidationError = true;
                }
                model.Messages.Insert(0, error);
                model.SectionIsValid = false;
                return model;
            }

            // The rows are written first and saved in one SaveChanges, so the rebuild that follows
            // reads the new answer.
            _StoreAnswer(c.AgencyId, (int)sectionParams.ReportId!, question.QuestionId, heading, saveSectionAnswer.Answer?.Trim() ?? "", c.HasActiveOverride);
            // Any send-back items for this question are marked updated by the same save.
            foreach (var item in c.SendBackItems.Where(s => s.QuestionId == question.QuestionId))
                item.Updated = true;
            _context.SaveChanges();

            (model, c) = _StoreAutoCompletedAnswers(sectionParams, loggedInUser);
            // Records who changed the quarter, when, and whether the section is now valid. The new
            // date is later than any completion, which makes the section incomplete until
            // SaveSection runs again.
            UpdateSectionModified(c.Section, loggedInUser.UserId, c.AgencyId, quarter, c.HasActiveOverride, model.SectionIsValid);
            // The model was built before the modification was recorded, so it could still say the
            // section is saved; it is reset here.
            model.SaveLabelText = "Save Section";
            return model;
        }

        /// <summary>
        /// Stores the cells that auto-completes fill as the section's answers now make them.
        /// </summary>
        private (ReportSectionViewModel Model, ReportSectionContent Content) _StoreAutoCompletedAnswers(ReportSectionParamsDTO sectionParams, User loggedInUser)
        {
            // The build computes every auto-completed cell from the current answers.
            var (model, c) = _BuildSection(sectionParams, loggedInUser, false);
            var autoCompleted = model.Questions.SelectMany(q => q.Cells.SelectMany(x => x.Inputs).Where(i => i.IsAutoCompleted).Select(i => (q.QuestionId, Input: i))).ToList();
            foreach (var (questionId, input) in autoCompleted)
            {
                var stored = Heading.GetAnswerText(c.Answers.FirstOrDefault(a => a.QuestionId == questionId && a.HeadingId == input.HeadingId), c.HasActiveOverride);
                // Writes only cells whose stored value differs as a number, or that have nothing
                // stored. "12" against a computed "12.0" is left as it is, while an empty stored
                // cell is always written.
                if (_ToDecimal(stored) != _ToDecimal(input.RawAnswer) || stored == "")
                    _StoreAnswer(c.AgencyId, (int)sectionParams.ReportId!, questionId, c.Headings.Single(h => h.HeadingId == input.HeadingId), input.RawAnswer, c.HasActiveOverride);
            }
            // All changed auto-completed cells are saved together.
            _context.SaveChanges();
            return (model, c);
        }

        public void StoreAutoCompletedAnswers(int sectionId, int reportId, Guid userLoginGuid)
        {
            // With no agency in the request, the user's own agency is used.
            _StoreAutoCompletedAnswers(new ReportSectionParamsDTO { SectionId = sectionId, ReportId = reportId }, _GetLoggedInUser(userLoginGuid));
        }

        /// <summary>
        /// Null when the text fits the column's answer type, else the message shown on the cell.
        /// An empty text clears the answer.
        /// </summary>
        private static string? _GetAnswerError(Heading heading, string answer)
        {
            // Empty text is always accepted and clears the answer in _StoreAnswer.
            if (answer == "") return null;
            switch (_GetAnswerType(heading))
            {
                case AnswerTypeEnum.Integer:
                    // Integer columns take whole numbers of 0 or more, with thousands separators
                    // allowed. "1,200" passes, while "2.5" and "-3" fail.
                    return int.TryParse(answer, NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var number) && number >= 0 ? null : $"{heading.Htext}: enter a whole number of 0 or more.";
                case AnswerTypeEnum.Percent:
                    // Percent columns accept a trailing "%" and values from 0 to 100. "45.5%"
                    // passes and "120" fails.
                    return decimal.TryParse(answer.TrimEnd('%'), NumberStyles.Number, CultureInfo.InvariantCulture, out var percent) && percent >= 0 && percent <= 100 ? null : $"{heading.Htext}: enter a percentage from 0 to 100.";
                case AnswerTypeEnum.CheckBox:
                    // Checkbox answers must be exactly "true", "false", "1" or "0".
                    return answer is "true" or "false" or "1" or "0" ? null : $"{heading.Htext}: the answer must be checked or unchecked.";
                default:
                    // Text and other types are limited only by the heading's MaxLength, and only
                    // when it parses to a number above 0.
                    return int.TryParse(heading.MaxLength, out var maxLength) && maxLength > 0 && answer.Length > maxLength ? $"{heading.Htext}: enter at most {maxLength} characters." : null;
            }
        }

        /// <summary>
        /// Stores one checked answer in the field of its type; under an active override the
        /// override fields take it and the original stays.
        /// </summary>
        private void _StoreAnswer(int agencyId, int reportId, int questionId, Heading heading, string answer, bool hasActiveOverride)
        {
            // Rows are matched by agency, question and heading.
            var row = _context.Answers.FirstOrDefault(a => a.AgencyId == agencyId && a.QuestionId == questionId && a.HeadingId == heading.HeadingId);
            // Without an override, an empty answer deletes the row. With one, an empty answer
            // stores nulls in the override fields and leaves the original values untouched.
            if (answer == "" && !hasActiveOverride)
            {
                if (row != null) _context.Answers.Remove(row);
                return;
            }
            // A new row is added when none exists, including an override-only row whose original
            // fields stay empty.
            if (row == null)
            {
                row = new Answer { AgencyId = agencyId, ReportId = reportId, QuestionId = questionId, HeadingId = heading.HeadingId };
                _context.Answers.Add(row);
            }
            // Only the field for the heading's answer type gets a value; the other two are set to
            // null, so a row never keeps an earlier value under another type.
            int? typeInt = null; decimal? typeDec = null; string? typeVarChar = null;
            if (answer != "")
            {
                switch (_GetAnswerType(heading))
                {
                    // Commas are stripped and the value rounded, so "1,200" gives 1200.
                    case AnswerTypeEnum.Integer: typeInt = (int)Math.Round(_ToDecimal(answer.Replace(",", ""))); break;
                    case AnswerTypeEnum.Percent: typeDec = _ToDecimal(answer.TrimEnd('%')); break;
                    // "true" and "1" store 1; "false" and "0" store 0.
                    case AnswerTypeEnum.CheckBox: typeInt = answer is "true" or "1" ? 1 : 0; break;
                    default: typeVarChar = answer; break;
                }
            }
            // The caller saves these changes; nothing is written to the database here.
            if (hasActiveOverride)
                (row.OverrideTypeInt, row.OverrideTypeDec, row.OverrideTypeVarChar) = (typeInt, typeDec, typeVarChar);
            else
                (row.TypeInt, row.TypeDec, row.TypeVarChar) = (typeInt, typeDec, typeVarChar);
        }

        public ReportSectionViewModel SaveQuestionNote(SaveQuestionNoteDTO saveQuestionNote, Guid userLoginGuid)
        {
            var loggedInUser = _GetLoggedInUser(userLoginGuid);
            var question = _context.Questions.Include(q => q.Section).ThenInclude(s => s.Part).Single(q => q.QuestionId == saveQuestionNote.QuestionId);
            var sectionParams = new ReportSectionParamsDTO { SectionId = question.SectionId, ReportId = question.Section!.Part.ReportId, AgencyId = loggedInUser.AgencyId };
            // A full build checks agency, part permission and lock state. A readonly section
            // throws, so no note is stored.
            if (_BuildSection(sectionParams, loggedInUser, true).Content.Readonly) throw new Exception("Invalid Permissions");
            // Notes are kept per agency and question, one general and one year-to-year; a second
            // save of the same kind overwrites the first.
            var note = _context.QuestionNotes.FirstOrDefault(n => n.AgencyId == loggedInUser.AgencyId && n.QuestionId == question.QuestionId && n.IsYtyNote == saveQuestionNote.IsYtyNote);
            if (note == null)
                _context.QuestionNotes.Add(note = new QuestionNote { AgencyId = loggedInUser.AgencyId, QuestionId = question.QuestionId, IsYtyNote = saveQuestionNote.IsYtyNote });
            note.Note = saveQuestionNote.Note;
            _context.SaveChanges();
            // Rebuilt after saving, so requires-note errors that the note satisfies disappear from
            // the returned section.
            return _BuildSection(sectionParams, loggedInUser, false).Model;
        }

        public ReportSectionViewModel SaveLivingWageDefinition(SaveLivingWageDefinitionDTO saveLivingWageDefinitionDTO, Guid userLoginGuid)
        {
            var loggedInUser = _GetLoggedInUser(userLoginGuid);
            var dto = saveLivingWageDefinitionDTO;
            // The definition is keyed by agency, report, section and initiative, so a section and
            // an initiative each keep their own.
            var definition = _context.LivingWageDefinitions.FirstOrDefault(l => l.AgencyId == loggedInUser.AgencyId && l.ReportId == dto.ReportId && l.SectionId == dto.SectionId && l.InitiativeId == dto.InitiativeId);
            if (definition == null)
                _context.LivingWageDefinitions.Add(definition = new LivingWageDefinition { AgencyId = loggedInUser.AgencyId, ReportId = dto.ReportId, SectionId = dto.SectionId, InitiativeId = dto.InitiativeId });
            definition.Definition = dto.LivingWageDefinition;
            _context.SaveChanges();
            // Returns the initiative page when the request names an initiative, and the section
            // otherwise.
            return GetReportSectionViewModel(new ReportSectionParamsDTO { SectionId = dto.SectionId, InitiativeId = dto.InitiativeId, ReportId = dto.ReportId, AgencyId = loggedInUser.AgencyId }, false, userLoginGuid);
        }

        /// <summary>
        /// Checks the section and records the result for the quarter: a valid section is marked
        /// complete, an invalid one loses its completion.
        /// </summary>
        public SaveSectionViewModel SaveSection(SaveSectionDTO saveSection, Guid userLoginGuid)
        {
            var loggedInUser = _GetLoggedInUser(userLoginGuid);
            var section = _context.Sections.Include(s => s.Part).Single(s => s.SectionId == saveSection.SectionId);
            var (model, c) = _BuildSection(new ReportSectionParamsDTO { SectionId = section.SectionId, ReportId = section.Part!.ReportId, AgencyId = loggedInUser.AgencyId }, loggedInUser, false);
            // A readonly section is not checked or recorded; the caller only gets a failure
            // message.
            if (c.Readonly)
                return new SaveSectionViewModel { SectionIsValid = false, SectionName = model.SectionName, ValidationErrors = ["This section can't be saved now."], SaveLabelText = model.SaveLabelText };

            // The modification for the validation quarter is recorded, valid or not, before the
            // completion is updated.
            var modified = UpdateSectionModified(c.Section, loggedInUser.UserId, c.AgencyId, c.ValidationQuarter, c.HasActiveOverride, model.SectionIsValid);
            var completed = _context.SectionCompleteds.SingleOrDefault(s => s.SectionId == section.SectionId && s.AgencyId == c.AgencyId);
            if (model.SectionIsValid)
            {
                if (completed == null)
                    _context.SectionCompleteds.Add(completed = new SectionCompleted { SectionId = section.SectionId, AgencyId = c.AgencyId });
                completed.UserId = loggedInUser.UserId;
                // The completion gets the modification's exact date, which meets the
                // "completed.Date >= modified.Date" test in _BuildSection until the next answer
                // save.
                completed.Date = modified.Date;
            }
            else if (completed != null)
                _context.SectionCompleteds.Remove(completed);
            _context.SaveChanges();
            return new SaveSectionViewModel
            {
                SectionIsValid = model.SectionIsValid,
                SectionName = model.SectionName,
                ValidationErrors = model.Messages,
                SaveLabelText = model.SectionIsValid ? "Section Saved" : "Save Section"
            };
        }

        /// <summary>
        /// A blank initiative report keeps its indicators without their answers, notes and comments.
        /// </summary>
        private ReportSectionViewModel _GetInitiativeSectionViewModel(M3CommunityLevelInitiative initiative, int reportId, User loggedInUser, bool blank = false)
        {
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            var agency = _context.Agencies.Single(a => a.AgencyId == initiative.AgencyId);
            var overrideStatuses = _context.Overrides.Where(o => o.AgencyId == agency.AgencyId && o.ReportId == reportId).Select(o => o.Status).ToList();
            var initiativeReport = GetInitiativeReportViewModel(initiative, report, loggedInUser,
                overrideStatuses.Contains((int)OverrideStatus.Active), overrideStatuses.Contains((int)OverrideStatus.PendingMelbenexReview));
            // A blank report keeps the indicator list but clears every answer and note, and all
            // general comments.
            if (blank)
            {
                initiativeReport.Indicators.ForEach(i => i.TargetAnswer = i.ActualResultAnswer = i.PerformanceTargetAccuracyAnswer = i.BaselineAnswer = i.ExpectedChangeAnswer = i.ActualChangeAnswer = i.Note = null);
                initiativeReport.GeneralComments = [];
            }
            // Each invalid indicator adds one message; indicators not chosen for this year are
            // never invalid.
            var messages = initiativeReport.Indicators.Where(i => !_IndicatorIsValid(i)).Select(i => $"{i.ShortText}: complete the answers and notes.").ToList();
            return new ReportSectionViewModel
            {
                InitiativeReport = initiativeReport,
                Readonly = initiativeReport.IsReadonly,
                SectionName = initiative.InitiativeName ?? "",
                Filename = $"{agency.GetShortName(report.WorkTypeId ?? (int)WorkTypeEnum.CSBG)} {report.Name} {initiative.InitiativeName}".Trim() + ".pdf",
                ReportName = report.Name ?? "",
                AgencyName = agency.AgencyName ?? "",
                LoggedInUserName = loggedInUser.GetFullName(),
                LoggedInUserIsSystemAdmin = loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator),
                LivingWageDefinition = _context.LivingWageDefinitions.FirstOrDefault(l => l.AgencyId == agency.AgencyId && l.ReportId == reportId && l.InitiativeId == initiative.Id)?.Definition ?? "",
                SectionIsValid = initiativeReport.ReportAvailable && messages.Count == 0,
                Messages = messages,
                SaveLabelText = "Save Initiative Report",
                FontMultiplier = 1,
                ReportSectionHeadings = [], Questions = [], NarrativeQuestions = [], Cfdas = [], OtherHhsCfdas = []
            };
        }

        /// <summary>
        /// The initiative's chosen indicators with their answers and notes for the report; the
        /// report is unavailable before the initiative starts and for a non-reportable initiative.
        /// </summary>
        public InitiativeReportViewModel GetInitiativeReportViewModel(M3CommunityLevelInitiative initiative, Report report, User loggedInUser, bool hasActiveOverride, bool hasPendingOverride)
        {
            var agencyId = (int)initiative.AgencyId!;
            // The detail with the highest id is used when several exist.
            var detail = _context.M3CommunityDetails.Where(d => d.InitiativeId == initiative.Id && d.ReportId == report.ReportId).OrderByDescending(d => d.Id).FirstOrDefault();
            var community = detail?.CommunityId == null ? null : _context.M3InitiativeCommunities.SingleOrDefault(x => x.CommunityId == detail.CommunityId);
            var indicators = _context.M3CommunityIndicators.Include(i => i.Indicator).ThenInclude(i => i.StrategyTypeNavigation)
                .Where(i => i.InitiativeId == initiative.Id && i.AgencyId == agencyId && i.ReportId == report.ReportId)
                .OrderBy(i => i.Indicator.StrategyType).ThenBy(i => i.Indicator.Order).ToList();
            var answers = _context.M3CommunityIndicatorAnswers.Where(a => a.InitiativeId == initiative.Id && a.AgencyId == agencyId && a.ReportId == report.ReportId).ToList();
            var notes = _context.M3CommunityIndicatorNotes.Where(n => n.InitiativeId == initiative.Id && n.AgencyId == agencyId && n.ReportId == report.ReportId).ToList();
            // Indicators the initiative reported on in the previous report are listed so the page
            // can mark them.
            var previousIndicatorIds = _context.M3CommunityIndicators.Where(i => i.InitiativeId == initiative.Id && i.ReportId == report.PreviousReportId && i.HasReport == 1).Select(i => i.IndicatorId).ToList();
            var projectYear = initiative.GetProjectYear(report);
            var model = new InitiativeReportViewModel
            {
                InitiativeId = initiative.Id,
                InitiativeName = initiative.InitiativeName ?? "",
                Community = community == null ? "" : community.Other == 1 ? detail!.CommunityOtherText ?? "" : community.CommunityName ?? "",
                ReportAvailable = projectYear > 0 && detail?.NonReportable != true && initiative.Disposed != 1,
                IsReadonly = loggedInUser.IsUserType(UserTypeEnum.AggregateReadonly) || hasPendingOverride || (report.AdminLock == true && !hasActiveOverride)
                    || (loggedInUser.AgencyId != agencyId && !loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator)),
                Indicators = indicators.Select(i => _ValidateIndicator(new InitiativeIndicatorDTO
                {
                    IndicatorId = i.IndicatorId,
                    IsOtherIndicator = i.Indicator.IsOtherIndicator == true,
                    IndicatorText = i.Indicator.IndicatorText,
                    OtherText = i.OtherText,
                    ShortText = i.Indicator.ShortText ?? "",
                    IndicatorTypeId = i.Indicator.StrategyType,
                    IsRateOfChange = i.Indicator.Rate == 1,
                    DomainId = i.Indicator.StrategyTypeNavigation?.DomainId,
                    RequiresLivingWageDefinition = i.Indicator.RequiresLivingWageDefinition == true,
                    ReportedOnInPreviousReportYear = previousIndicatorIds.Contains(i.IndicatorId),
                    SelectedAsUltimateOutcome = true,
                    SelectedAsOutcomeForThisReportYear = i.HasReport == 1,
                    TargetAnswer = M3CommunityLevelInitiative.GetInitiativeAnswer(answers, i.IndicatorId, InitiativeAnswerType.Target),
                    ActualResultAnswer = M3CommunityLevelInitiative.GetInitiativeAnswer(answers, i.IndicatorId, InitiativeAnswerType.ActualResult),
                    PerformanceTargetAccuracyAnswer = M3CommunityLevelInitiative.GetInitiativeAnswer(answers, i.IndicatorId, InitiativeAnswerType.PerformanceTargetAccuracy),
                    BaselineAnswer = M3CommunityLevelInitiative.GetInitiativeAnswer(answers, i.IndicatorId, InitiativeAnswerType.Baseline),
                    ExpectedChangeAnswer = M3CommunityLevelInitiative.GetInitiativeAnswer(answers, i.IndicatorId, InitiativeAnswerType.ExpectedChange),
                    ActualChangeAnswer = M3CommunityLevelInitiative.GetInitiativeAnswer(answers, i.IndicatorId, InitiativeAnswerType.ActualChange),
                    Note = M3CommunityLevelInitiative.GetInitiativeNote(notes, i.IndicatorId)
                })).ToList(),
                IndicatorTypes = indicators.Select(i => i.Indicator.StrategyTypeNavigation).Where(t => t != null).DistinctBy(t => t.StrategyTypeId).OrderBy(t => t.Order)
                    .Select(t => new InitiativeStrategyTypeDTO { StrategyTypeId = t.StrategyTypeId, StrategyTypeText = t.StrategyType, ShortText = t.ShortText, DomainId = t.DomainId }).ToList(),
                GeneralComments = _context.M3CommunityGeneralComments.Where(g => g.InitiativeId == initiative.Id && g.AgencyId == agencyId && g.ReportId == report.ReportId)
                    .Select(g => new InitiativeGeneralCommentsDTO { InitiativeId = g.InitiativeId, ReportId = g.ReportId, IndicatorTypeId = g.StrategyId, Text = g.CommentsText }).ToList()
            };
            // A project year of 0 or less gives the not-started message. Every other unavailable
            // case, a disposed initiative included, gives the not-reportable one.
            model.ReportUnavailableMessage = model.ReportAvailable ? "" : projectYear <= 0
                ? "This initiative starts after this report's period, so there is nothing to report yet."
                : "This initiative is not reportable for this report.";
            return model;
        }

        /// <summary>
        /// Unlike _ToDecimal, unreadable or empty text gives null, so a missing answer can be told
        /// apart from 0.
        /// </summary>
        private static decimal? _ToNullableDecimal(string? text) =>
            decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out var value) ? value : null;

        /// <summary>
        /// Fills the derived answers (target accuracy of a count; expected and actual change of a
        /// rate) and the error flags. A count needs target and result, and a result outside 80-120%
        /// of the target needs a note; a rate needs baseline, target and result, all percentages,
        /// a target apart from the baseline, and a note when the baseline is zero.
        /// </summary>
        private static InitiativeIndicatorDTO _ValidateIndicator(InitiativeIndicatorDTO indicator)
        {
            // Indicators not chosen for this report year are returned unchanged, with no derived
            // answers and no errors.
            if (!indicator.SelectedAsOutcomeForThisReportYear) return indicator;
            decimal? target = _ToNullableDecimal(indicator.TargetAnswer), actual = _ToNullableDecimal(indicator.ActualResultAnswer), baseline = _ToNullableDecimal(indicator.BaselineAnswer);
            if (indicator.IsRateOfChange)
            {
                // A rate of change needs baseline, target and result, each at most 100, and a
                // target that differs from the baseline.
                indicator.MissingAnswerError = target == null || actual == null || baseline == null;
                indicator.TargetAbove100Error = target > 100;
                indicator.ActualAbove100Error = actual > 100;
                indicator.BaselineAbove100Error = baseline > 100;
                indicator.TargetEqualsBaselineError = target != null && target == baseline;
                indicator.BaselineIsZeroWarning = baseline == 0;
                // The changes use lifted arithmetic, so a missing operand leaves them empty. For
                // example, baseline 40, target 55 and result 50 give an expected change of "15"
                // and an actual change of "10".
                indicator.ExpectedChangeAnswer = (target - baseline)?.ToString(CultureInfo.InvariantCulture) ?? "";
                indicator.ActualChangeAnswer = (actual - baseline)?.ToString(CultureInfo.InvariantCulture) ?? "";
            }
            else
            {
                indicator.MissingAnswerError = target == null || actual == null;
                // Accuracy is the result as a percentage of the target, to two decimals, and is
                // left empty when the target is missing or 0. For example, target 50 and result 35
                // give 70, which is outside 80–120 and needs a note.
                var accuracy = target > 0 && actual != null ? Math.Round(actual.Value / target.Value * 100, 2) : (decimal?)null;
                indicator.PerformanceTargetAccuracyAnswer = accuracy?.ToString(CultureInfo.InvariantCulture) ?? "";
                indicator.PerformanceAccuracyWarning = accuracy != null && (accuracy < 80 || accuracy > 120);
            }
            // A note is required only for a warning: accuracy outside range for counts, or a zero
            // baseline for rates. Whitespace does not count as a note.
            indicator.MissingNote = (indicator.PerformanceAccuracyWarning || indicator.BaselineIsZeroWarning) && string.IsNullOrWhiteSpace(indicator.Note);
            return indicator;
        }

        /// <summary>
        /// Warnings alone do not make an indicator invalid; only errors and a missing required note
        /// do.
        /// </summary>
        private static bool _IndicatorIsValid(InitiativeIndicatorDTO i) =>
            !(i.MissingAnswerError || i.TargetAbove100Error || i.ActualAbove100Error || i.BaselineAbove100Error || i.TargetEqualsBaselineError || i.MissingNote);

        private M3CommunityLevelInitiative _GetWritableInitiative(int initiativeId, int reportId, User loggedInUser)
        {
            var initiative = _context.M3CommunityLevelInitiatives.Single(i => i.Id == initiativeId);
            // Throws when the user may not reach the initiative's agency, and throws again below
            // when the initiative report is readonly.
            _GetAgencyId(loggedInUser, initiative.AgencyId);
            if (_GetInitiativeSectionViewModel(initiative, reportId, loggedInUser).InitiativeReport.IsReadonly) throw new Exception("Invalid Permissions");
            return initiative;
        }

        public ReportSectionViewModel SaveInitiativeAnswers(int initiativeId, int reportId, InitiativeIndicatorDTO indicator, Guid userLoginGuid)
        {
            var loggedInUser = _GetLoggedInUser(userLoginGuid);
            var initiative = _GetWritableInitiative(initiativeId, reportId, loggedInUser);
            var agencyId = (int)initiative.AgencyId!;
            // Throws unless the indicator is chosen for this initiative, agency and report.
            var chosen = _context.M3CommunityIndicators.Single(i => i.InitiativeId == initiativeId && i.AgencyId == agencyId && i.ReportId == reportId && i.IndicatorId == indicator.IndicatorId);
            // Whether the indicator is a rate is read from the indicator table, not taken from the
            // request.
            indicator.IsRateOfChange = _context.M3InitiativeIndicators.Single(i => i.IndicatorId == indicator.IndicatorId).Rate == 1;
            indicator.SelectedAsOutcomeForThisReportYear = true;
            // Validation fills the derived accuracy and change answers before they are stored with
            // the rest.
            _ValidateIndicator(indicator);
            var values = new Dictionary<InitiativeAnswerType, string?>
            {
                [InitiativeAnswerType.Target] = indicator.TargetAnswer, [InitiativeAnswerType.ActualResult] = indicator.ActualResultAnswer,
                [InitiativeAnswerType.PerformanceTargetAccuracy] = indicator.PerformanceTargetAccuracyAnswer, [InitiativeAnswerType.Baseline] = indicator.BaselineAnswer,
                [InitiativeAnswerType.ExpectedChange] = indicator.ExpectedChangeAnswer, [InitiativeAnswerType.ActualChange] = indicator.ActualChangeAnswer,
            };
            var answers = _context.M3CommunityIndicatorAnswers.Where(a => a.InitiativeId == initiativeId && a.AgencyId == agencyId && a.ReportId == reportId && a.IndicatorId == indicator.IndicatorId).ToList();
            // Each of the six answer types is written as its own row. An empty value deletes the
            // row, and other values are stored trimmed.
            foreach (var (answerType, value) in values)
            {
                var answer = answers.SingleOrDefault(a => a.AnswerTypeId == (int)answerType);
                if (string.IsNullOrWhiteSpace(value))
                {
                    if (answer != null) _context.M3CommunityIndicatorAnswers.Remove(answer);
                    continue;
                }
                if (answer == null)
                    _context.M3CommunityIndicatorAnswers.Add(answer = new M3CommunityIndicatorAnswer { InitiativeId = initiativeId, AgencyId = agencyId, ReportId = reportId, IndicatorId = indicator.IndicatorId, AnswerTypeId = (int)answerType });
                answer.Answer = value.Trim();
            }
            var note = _context.M3CommunityIndicatorNotes.SingleOrDefault(n => n.InitiativeId == initiativeId && n.AgencyId == agencyId && n.ReportId == reportId && n.IndicatorId == indicator.IndicatorId);
            if (note == null)
                _context.M3CommunityIndicatorNotes.Add(note = new M3CommunityIndicatorNote { InitiativeId = initiativeId, AgencyId = agencyId, ReportId = reportId, IndicatorId = indicator.IndicatorId });
            // A note row is always kept for the indicator, and an empty note is stored as "".
            note.NoteText = indicator.Note ?? "";
            // Saving answers marks the indicator as reported for this year.
            chosen.HasReport = 1;
            if (indicator.IsOtherIndicator) chosen.OtherText = indicator.OtherText ?? "";
            _context.SaveChanges();
            // Reloaded after saving, so validity reflects the stored answers.
            var model = _GetInitiativeSectionViewModel(initiative, reportId, loggedInUser);
            _AddInitiativeReportModified(initiativeId, reportId, loggedInUser.UserId, model.SectionIsValid);
            return model;
        }

        private void _AddInitiativeReportModified(int initiativeId, int reportId, int userId, bool valid)
        {
            // Adds a new row on every save, keeping each save's date, user and validity.
            _context.M3CommunityReportModifieds.Add(new M3CommunityReportModified { InitiativeId = initiativeId, ReportId = reportId, UserId = userId, Date = DateTime.Now, Valid = valid ? 1 : 0 });
            _context.SaveChanges();
        }

        public ReportSectionViewModel SaveInitiativeGeneralComments(InitiativeGeneralCommentsDTO comments, Guid userLoginGuid)
        {
            var loggedInUser = _GetLoggedInUser(userLoginGuid);
            var initiative = _GetWritableInitiative(comments.InitiativeId, comments.ReportId, loggedInUser);
            // One comment per initiative, agency, report and strategy type; saving again replaces
            // its text.
            var comment = _context.M3CommunityGeneralComments.SingleOrDefault(g => g.InitiativeId == initiative.Id && g.AgencyId == initiative.AgencyId && g.ReportId == comments.ReportId && g.StrategyId == comments.IndicatorTypeId);
            if (comment == null)
                _context.M3CommunityGeneralComments.Add(comment = new M3CommunityGeneralComment { InitiativeId = initiative.Id, AgencyId = (int)initiative.AgencyId!, ReportId = comments.ReportId, StrategyId = comments.IndicatorTypeId });
            comment.CommentsText = comments.Text ?? "";
            _context.SaveChanges();
            return _GetInitiativeSectionViewModel(initiative, comments.ReportId, loggedInUser);
        }

        public SaveSectionViewModel SaveInitiativeReport(int initiativeId, int reportId, Guid userLoginGuid)
        {
            var loggedInUser = _GetLoggedInUser(userLoginGuid);
            var initiative = _GetWritableInitiative(initiativeId, reportId, loggedInUser);
            var model = _GetInitiativeSectionViewModel(initiative, reportId, loggedInUser);
            // An unavailable report is already invalid; its reason is put first among the
            // messages.
            if (!model.InitiativeReport.ReportAvailable) model.Messages.Insert(0, model.InitiativeReport.ReportUnavailableMessage);
            // The save is recorded even when the report is invalid.
            _AddInitiativeReportModified(initiativeId, reportId, loggedInUser.UserId, model.SectionIsValid);
            return new SaveSectionViewModel { SectionIsValid = model.SectionIsValid, SectionName = model.SectionName, ValidationErrors = model.Messages, SaveLabelText = model.SectionIsValid ? "Initiative Report Saved" : model.SaveLabelText };
        }

        public SectionModified UpdateSectionModified(Section section, int userId, int agencyId, ReportQuarter savingQuarter, bool hasActiveOverride, bool valid)
        {
            // One row per section, agency and quarter; a save updates that row's user, date,
            // validity and override flag.
            var modified = _context.SectionModifieds.SingleOrDefault(m => m.SectionId == section.SectionId && m.AgencyId == agencyId && m.Quarter == (int)savingQuarter);
            if (modified == null)
                _context.SectionModifieds.Add(modified = new SectionModified { SectionId = section.SectionId, AgencyId = agencyId, Quarter = (int)savingQuarter });
            modified.UserId = userId;
            modified.Date = DateTime.Now;
            modified.Valid = valid;
            modified.OverrideModification = hasActiveOverride;
            // Saved at once, so the completion step in SaveSection and the rebuild after an answer
            // save both see the new date.
            _context.SaveChanges();
            return modified;
        }

        public NotesViewModel GetNotesViewModel(int? initiativeId, int? sectionId, int? agencyId, int reportId, Guid userLoginGuid)
        {
            var loggedInUser = _GetLoggedInUser(userLoginGuid);
            // Checks that the user may see the agency; the resolved id filters both kinds of
            // notes.
            var agency = _GetAgencyId(loggedInUser, agencyId);
            var model = new NotesViewModel();
            if (sectionId != null)
            {
                var questions = _context.Questions.Where(q => q.SectionId == sectionId).OrderBy(q => q.Qorder).ToList();
                var questionIds = questions.Select(q => q.QuestionId).ToList();
                // Only non-empty notes are read, and questions without any are left out of the
                // list.
                var notes = _context.QuestionNotes.Where(n => n.AgencyId == agency && questionIds.Contains(n.QuestionId) && n.Note != null && n.Note != "").ToList();
                model.SectionNotes = new SectionNotesViewModel
                {
                    SectionName = _context.Sections.Single(s => s.SectionId == sectionId).Sname ?? "",
                    Notes = questions.Where(q => notes.Any(n => n.QuestionId == q.QuestionId)).Select(q => new QuestionNotesViewModel
                    {
                        QuestionText = q.Qtext ?? "",
                        Note = notes.FirstOrDefault(n => n.QuestionId == q.QuestionId && !n.IsYtyNote)?.Note ?? "",
                        YtyNote = notes.FirstOrDefault(n => n.QuestionId == q.QuestionId && n.IsYtyNote)?.Note ?? ""
                    }).ToList()
                };
            }
            if (initiativeId != null)
            {
                // Initiative notes are grouped by strategy type and ordered by indicator order
                // within each group.
                var notes = _context.M3CommunityIndicatorNotes.Include(n => n.Indicator).ThenInclude(i => i.StrategyTypeNavigation)
                    .Where(n => n.InitiativeId == initiativeId && n.AgencyId == agency && n.ReportId == reportId && n.NoteText != null && n.NoteText != "").ToList();
                model.InitiativeNotes = new InitiativeNotesViewModel
                {
                    InitiativeName = _context.M3CommunityLevelInitiatives.Single(i => i.Id == initiativeId).InitiativeName ?? "",
                    IndicatorTypes = notes.GroupBy(n => n.Indicator.StrategyType).OrderBy(g => g.Key).Select(g => new IndicatorTypeNotesViewModel
                    {
                        IndicatorTypeText = g.First().Indicator.StrategyTypeNavigation?.StrategyType ?? "",
                        Notes = g.OrderBy(n => n.Indicator.Order).Select(n => new IndicatorNoteViewModel { IndicatorText = n.Indicator.IndicatorText ?? "", Note = n.NoteText }).ToList()
                    }).ToList()
                };
            }
            return model;
        }

        /// <summary>
        /// The reporting-entity test is C# code, so it runs on the loaded, non-disposed agencies
        /// after the query, in name order.
        /// </summary>
        private List<Agency> _GetReportingAgencies(int reportId) => _context.Agencies.Where(a => a.Disposed != true).OrderBy(a => a.AgencyName).ToList()
            .Where(a => a.IsReportingEntity(reportId)).ToList();

        /// <summary>
        /// Every reporting agency's narrative answers (text and checked boxes), by part and
        /// section.
        /// </summary>
        public AggregateNarrativeReportViewModel GetAggregateNarrativeReportViewModel(int reportId, decimal fontMultiplier)
        {
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            var sections = _context.Sections.Include(s => s.Part).Where(s => s.Part.ReportId == reportId && s.SectionType == (int)SectionTypeEnum.Narrative)
                .OrderBy(s => s.Part.LinkOrder).ThenBy(s => s.Sorder).ToList();
            var sectionIds = sections.Select(s => s.SectionId).ToList();
            // Questions, headings and answers for all narrative sections are loaded once and then
            // looked up per agency in memory.
            var questions = _context.Questions.Where(q => sectionIds.Contains((int)q.SectionId)).OrderBy(q => q.Qorder).ToList();
            var headings = _context.Headings.Where(h => sectionIds.Contains((int)h.SectionId)).OrderBy(h => h.Horder).ToList();
            var questionIds = questions.Select(q => q.QuestionId).ToList();
            var answers = _context.Answers.Where(a => questionIds.Contains(a.QuestionId)).ToList();
            // Reads the original answer fields, never the override ones; a missing answer gives
            // the text GetAnswerText returns for no row.
            string Answer(int agencyId, int questionId, int headingId) => Heading.GetAnswerText(answers.FirstOrDefault(a => a.AgencyId == agencyId && a.QuestionId == questionId && a.HeadingId == headingId), false);
            return new AggregateNarrativeReportViewModel
            {
                FontMultiplier = fontMultiplier,
                AgencyName = "All Agencies",
                ReportHeaderText = $"{report.Name} Narrative Report",
                Agencies = _GetReportingAgencies(reportId).Select(agency => new AggregateNarrativeAgencyViewModel
                {
                    AgencyName = agency.AgencyName ?? "",
                    Parts = sections.GroupBy(s => s.Part).Select(part => new AggregateNarrativePartViewModel
                    {
                        PartName = part.Key.Ptext ?? "",
                        Sections = part.Select(s => new AggregateNarrativeSectionViewModel
                        {
                            SectionName = s.Sname ?? "",
                            Questions = questions.Where(q => q.SectionId == s.SectionId).Select(q =>
                            {
                                // Uses the same text-box and checkbox choice as the narrative
                                // section view, so both show the same answers.
                                var textHeading = headings.FirstOrDefault(h => h.SectionId == s.SectionId && _GetAnswerType(h) == AnswerTypeEnum.Text);
                                return new AggregateNarrativeQuestionViewModel
                                {
                                    QuestionText = q.Qtext ?? "",
                                    Answer = textHeading == null ? null : Answer(agency.AgencyId, q.QuestionId, textHeading.HeadingId),
                                    Checkboxes = headings.Where(h => h.SectionId == s.SectionId && (_GetAnswerType(h) == AnswerTypeEnum.CheckBox || h.QuestionType == (int)QuestionTypeEnum.GenericCheckboxList))
                                        .Select(h => new AggregateNarrativeCheckboxViewModel { HeadingText = h.Htext ?? "", IsChecked = _ToDecimal(Answer(agency.AgencyId, q.QuestionId, h.HeadingId)) > 0 }).ToList()
                                };
                            }).ToList()
                        }).ToList()
                    }).ToList()
                }).ToList()
            };
        }

        /// <summary>
        /// Every answer given in an additional-indicator column of the report, by section then
        /// agency.
        /// </summary>
        public AdditionalIndicatorReportViewModel GetAdditionalIndicatorReportViewModel(int reportId)
        {
            // Agency, heading, section and part are included for ordering and labels. The
            // empty-answer filter runs in memory because GetAnswerText is C# code.
            var rows = _context.Answers.Include(a => a.Agency).Include(a => a.Heading).ThenInclude(h => h.Section).ThenInclude(s => s.Part)
                .Where(a => a.Heading.HeadingTypeId == (int)HeadingTypeEnum.AdditionalIndicator && a.Heading.Section.Part.ReportId == reportId)
                .ToList()
                .Where(a => Heading.GetAnswerText(a, false) != "")
                .OrderBy(a => a.Heading.Section.Part.LinkOrder).ThenBy(a => a.Heading.Section.Sorder).ThenBy(a => a.Agency.AgencyName);
            return new AdditionalIndicatorReportViewModel
            {
                ReportName = _context.Reports.Single(r => r.ReportId == reportId).Name ?? "",
                Answers = rows.Select(a => new AdditionalIndicatorReportAnswerViewModel { SectionName = a.Heading.Section.Sname ?? "", AgencyName = a.Agency.AgencyName ?? "", Answer = Heading.GetAnswerText(a, false) }).ToList()
            };
        }

        public ReportQuarter GetValidationQuarter(ReportQuarter currentQuarter, bool hasActiveOverride, DateTime? quarter4LockDate)
        {
            // An override reopens a year whose fourth quarter has closed: its corrections are
            // year-end answers, whatever quarter the report has moved on to.
            if (hasActiveOverride && quarter4LockDate != null && quarter4LockDate < DateTime.Now)
                return ReportQuarter.Fourth;
            // Without an override reopening a closed year, the report's current quarter is the one
            // validated.
            return currentQuarter;
        }

        /// <summary>
        /// Enrolled, target and achieving counts of each FNPI question up to the report's quarter,
        /// for one agency or, when none is given to an administrator or aggregate reader, summed
        /// over every reporting agency.
        /// </summary>
        public FnpiProgressReportViewModel GetFnpiProgressReportViewModel(int reportId, int? agencyId, Guid userLoginGuid)
        {
            var loggedInUser = _GetLoggedInUser(userLoginGuid);
            // The report is pooled only when no agency is given and the user is an administrator
            // or aggregate reader. Everyone else gets one agency, checked by _GetAgencyId.
            var aggregate = agencyId == null && (loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator) || loggedInUser.IsUserType(UserTypeEnum.AggregateReadonly));
            var agencyIds = aggregate ? _GetReportingAgencies(reportId).Select(a => a.AgencyId).ToList() : [_GetAgencyId(loggedInUser, agencyId)];
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            // Progress runs up to the report's current quarter, with no override adjustment.
            var quarter = (ReportQuarter)report.CurrentQuarter;
            var sections = _context.Sections.Include(s => s.Part).Include(s => s.Headings).Include(s => s.Questions)
                .Where(s => s.Part.ReportId == reportId).OrderBy(s => s.Part.LinkOrder).ThenBy(s => s.Sorder).ToList()
                .Where(s => _IsFnpiSection(s.Headings)).ToList();
            var sectionIds = sections.Select(s => s.SectionId).ToList();
            // Answers of every included agency are loaded together, so each count below is a sum
            // over agencies.
            var answers = _context.Answers.Where(a => agencyIds.Contains(a.AgencyId) && sectionIds.Contains((int)a.Question.SectionId)).ToList();
            var model = new FnpiProgressReportViewModel
            {
                AgencyName = aggregate ? "All Agencies" : _context.Agencies.Single(a => a.AgencyId == agencyIds[0]).AgencyName,
                ReportStartDate = report.StartDate,
                ReportEndDate = report.EndDate,
                SubHeaderMessage = $"Progress through the {_GetQuarterText((QuestionTypeEnum)quarter).ToLowerInvariant()}",
                Sections = []
            };
            foreach (var section in sections)
            {
                var sectionModel = new FnpiProgressReportSectionViewModel { SectionName = section.Sname, Questions = [], NonReportedQuestions = [] };
                foreach (var question in section.Questions.OrderBy(q => q.Qorder))
                {
                    var (enrolled, target, achieving) = _GetFnpiValues(section.Headings.ToList(), quarter,
                        h => answers.Where(a => a.QuestionId == question.QuestionId && a.HeadingId == h.HeadingId).Sum(a => _ToDecimal(Heading.GetAnswerText(a, false))));
                    // A question with all three counts at 0 is listed as not reported instead of
                    // getting figures.
                    if (enrolled == 0 && target == 0 && achieving == 0)
                    {
                        sectionModel.NonReportedQuestions.Add(question.Qtext ?? "");
                        continue;
                    }
                    // Accuracy and the percentage achieving are rounded to one decimal. For
                    // example, target 40, enrolled 60 and achieving 30 give 75.0 and 50.0; a
                    // target or enrolled count of 0 gives 0.
                    var accuracy = target == 0 ? 0 : Math.Round(achieving / target * 100, 1);
                    var percentAchieving = enrolled == 0 ? 0 : Math.Round(achieving / enrolled * 100, 1);
                    sectionModel.Questions.Add(new FnpiProgressReportQuestionViewModel
                    {
                        QuestionText = question.Qtext,
                        Enrolled = (int)enrolled,
                        Target = (int)target,
                        Achieving = (int)achieving,
                        TargetAccuracy = accuracy,
                        TargetAccuracyInfinity = target == 0,
                        TargetAccuracyProgressBarWidth = target == 0 ? 100 : (int)Math.Min(100, accuracy),
                        PercentAchieving = percentAchieving,
                        PercentAchievingProgressBarWidth = (int)Math.Min(100, percentAchieving)
                    });
                }
                model.Sections.Add(sectionModel);
            }
            return model;
        }
    }
}

/*
 * Copies a report's set-up into another report for system administrators: chosen parts with their
 * cells and rules, and on request work plan, questionnaire and discretionary request content,
 * answers, user permissions, initiatives, export tag names and production plans.
 * GetReportMigrationViewModel shows an administrator what the previous report holds before
 * choosing. MigrateReportContent copies the parts, sections, questions and headings first and
 * records each copy's origin in PreviousPartId and PreviousSectionId.
 * MigrateAdditionalIndicatorAnswers and MigrateUserPermissions find their work only through those
 * links, so they copy nothing until the parts have been migrated. Each step skips or refuses
 * content the target already has, and the service owns a single context for all of it.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.ReportMigration;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.ReportMigrationService
{
    public class ReportMigrationService : IReportMigrationService, IDisposable
    {
        private readonly COPOSWebContext _context;

        public ReportMigrationService(COPOSWebContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Disposes the context given to the constructor, so nothing else can use that context
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            _context.Dispose();
        }

        /// <summary>
        /// A null user, for example from an unknown login, counts as not an administrator.
        /// </summary>
        private static bool _IsSystemAdministrator(User? user)
        {
            return user != null && user.IsUserType(UserTypeEnum.SystemAdministrator);
        }

        /// <summary>
        /// Throws unless the login belongs to a system administrator.
        /// </summary>
        private void _CheckSystemAdministrator(Guid userLoginGuid)
        {
            // Unlike the bool-returning migrations, the guid-based methods throw
            // UnauthorizedAccessException instead of returning false.
            if (!_IsSystemAdministrator(new User(_context).GetUserFromLoginGuid(userLoginGuid)))
                throw new UnauthorizedAccessException("Only a system administrator can migrate reports.");
        }

        /// <summary>
        /// Describes the report and the report it follows, so an administrator can choose what to
        /// carry over. Single throws when the report id doesn't exist.
        /// </summary>
        public ReportMigrationViewModel GetReportMigrationViewModel(int reportId, Guid userLoginGuid)
        {
            _CheckSystemAdministrator(userLoginGuid);
            Report report = _context.Reports.Include(r => r.PreviousReport).Single(r => r.ReportId == reportId);
            Report? previous = report.PreviousReport;
            var viewModel = new ReportMigrationViewModel
            {
                Report = _ToReportDTO(report),
                PreviousReport = previous == null ? null : _ToReportDTO(previous),
                PreviousReportParts = new List<PartDTO>(),
                PreviousReportInitiativesWithoutSelectedStatus = new List<InitiativeDTO>()
            };
            // Without a previous report the lists stay empty and both content flags keep their
            // default, false.
            if (previous == null) return viewModel;

            // Sections of the previous report are read in one query ordered by Sorder and then
            // shared out to their parts in memory.
            var sections = _context.Sections.Where(s => s.Part!.ReportId == previous.ReportId).OrderBy(s => s.Sorder).ToList();
            viewModel.PreviousReportParts = _context.Parts.Where(p => p.ReportId == previous.ReportId).OrderBy(p => p.LinkOrder).ToList()
                .Select(p => new PartDTO(p)
                {
                    Sections = sections.Where(s => s.PartId == p.PartId)
                        .Select(s => new SectionDTO { SectionId = s.SectionId, PartId = p.PartId, Sname = s.Sname, LinkName = s.LinkName, SectionTypeId = s.SectionType, Sorder = s.Sorder }).ToList()
                }).ToList();
            // Lists the previous report's initiatives that have no status and are not disposed,
            // sorted by agency and initiative name. MigrateInitiatives carries only Active and
            // Completed - Still Delivering Value initiatives, so these would not move without a
            // status. A missing agency id shows as 0.
            viewModel.PreviousReportInitiativesWithoutSelectedStatus = _context.M3CommunityDetails
                .Where(d => d.ReportId == previous.ReportId && d.StatusId == null && d.Initiative.Disposed != 1)
                .OrderBy(d => d.Initiative.Agency.AgencyName).ThenBy(d => d.Initiative.InitiativeName)
                .Select(d => new InitiativeDTO
                {
                    InitiativeId = d.InitiativeId,
                    InitiativeName = d.Initiative.InitiativeName,
                    AgencyId = d.Initiative.AgencyId ?? 0,
                    AgencyName = d.Initiative.Agency.AgencyName,
                    ReportId = d.ReportId,
                    ReportName = previous.Name,
                    StartDate = d.Initiative.StartDate
                }).ToList();
            // The two flags only say whether the previous report has any such rows, so the
            // matching copy options have something to copy.
            viewModel.PreviousReportHasWorkPlanContent = _context.CommunityActionPlanQuestions.Any(q => q.ReportId == previous.ReportId)
                || _context.BudgetItems.Any(b => b.ReportId == previous.ReportId);
            viewModel.PreviousReportHasAgencyQuestionnaireContent = _context.AgencyQuestionnaireSections.Any(s => s.ReportId == previous.ReportId);
            return viewModel;
        }

        /// <summary>
        /// A field-by-field copy of the report's own columns; no related rows go with it.
        /// </summary>
        private static ReportDTO _ToReportDTO(Report report)
        {
            return new ReportDTO
            {
                ReportId = report.ReportId,
                Name = report.Name,
                StartDate = report.StartDate,
                EndDate = report.EndDate,
                Quarter1LockDate = report.Quarter1LockDate,
                Quarter2LockDate = report.Quarter2LockDate,
                Quarter3LockDate = report.Quarter3LockDate,
                Quarter4LockDate = report.Quarter4LockDate,
                TargetLockDate = report.TargetLockDate,
                SelfAssessmentLockDate = report.SelfAssessmentLockDate,
                AdminLock = report.AdminLock,
                QuarterlyReport = report.QuarterlyReport,
                RunScripts = report.RunScripts,
                IsfileName = report.IsfileName,
                CsbggrantNumber = report.CsbggrantNumber,
                FederalFiscalYearStartDate = report.FederalFiscalYearStartDate,
                FederalFiscalYearEndDate = report.FederalFiscalYearEndDate,
                PreviousReportId = report.PreviousReportId,
                TargetEndDate = report.TargetEndDate,
                Quarter1EndDate = report.Quarter1EndDate,
                Quarter2EndDate = report.Quarter2EndDate,
                Quarter3EndDate = report.Quarter3EndDate,
                Quarter4EndDate = report.Quarter4EndDate,
                LockDataForReportingToNascsp = report.LockDataForReportingToNascsp,
                AgencyQuestionnaireDueDate = report.AgencyQuestionnaireDueDate,
                CurrentQuarter = report.CurrentQuarter,
                AllowDiscretionaryRequests = report.AllowDiscretionaryRequests,
                TargetLockDateApplicable = report.TargetLockDateApplicable,
                WorkTypeId = report.WorkTypeId
            };
        }

        /// <summary>
        /// Copies the chosen parts with their sections, questions, headings, disabled cells,
        /// validation warnings, auto-completes, validators and auto-fills into toReportId. Each copy
        /// names its origin (PreviousPartId, PreviousSectionId), and each year-to-year map of a
        /// copied cell is carried forward: the copy maps to the cell it came from. A rule naming a
        /// cell outside the copied parts stays behind. False, with nothing copied, for a user who
        /// isn't a system administrator, a missing or same report, or a part migrated already.
        /// </summary>
        public bool MigrateReportContent(int toReportId, int fromReportId, List<int> partIds, bool workPlan, bool agencyQuestionnaire, bool discretionaryRequest, User user)
        {
            // One earlier copy of any chosen part refuses the whole call. Ids of parts outside
            // fromReportId are ignored by the query below. An empty list, or a source report with
            // no such parts, copies no structure, still runs the optional steps and returns true.
            if (!_IsSystemAdministrator(user) || toReportId == fromReportId || !_context.Reports.Any(r => r.ReportId == toReportId)
                || _context.Parts.Any(p => p.ReportId == toReportId && partIds.Contains((int)p.PreviousPartId)))
                return false;

            // All copying, including the optional work plan, questionnaire and discretionary
            // steps, happens inside one transaction. An exception before Commit leaves it
            // uncommitted, and the using disposes it, so a failed run leaves no partial copy.
            using var transaction = _context.Database.BeginTransaction();
            // The originals are read without tracking, so building copies from them never marks
            // the source rows as changed.
            var parts = _context.Parts.Where(p => p.ReportId == fromReportId && partIds.Contains(p.PartId)).OrderBy(p => p.LinkOrder).AsNoTracking().ToList();
            var oldPartIds = parts.Select(p => p.PartId).ToList();
            var sections = _context.Sections.Where(s => oldPartIds.Contains((int)s.PartId)).AsNoTracking().ToList();
            var oldSectionIds = sections.Select(s => s.SectionId).ToList();
            var questions = _context.Questions.Where(q => oldSectionIds.Contains((int)q.SectionId)).AsNoTracking().ToList();
            var headings = _context.Headings.Where(h => oldSectionIds.Contains((int)h.SectionId)).AsNoTracking().ToList();

            // New parts go after the target's existing parts in their source order: with a current
            // highest LinkOrder of 4, three chosen parts get 5, 6 and 7. A report with no parts
            // starts from 0.
            int linkOrder = _context.Parts.Where(p => p.ReportId == toReportId).Max(p => p.LinkOrder) ?? 0;
            // Each dictionary maps an old id to its new entity, and the copies are linked through
            // navigation properties, not ids, because the new ids don't exist until SaveChanges.
            var newParts = parts.ToDictionary(p => p.PartId, p => new Part { ReportId = toReportId, Ptext = p.Ptext, LinkName = p.LinkName, LinkOrder = ++linkOrder, OrgStandard = p.OrgStandard, PreviousPartId = p.PartId });
            var newSections = sections.ToDictionary(s => s.SectionId, s => new Section
            {
                Part = newParts[(int)s.PartId!], Sname = s.Sname, Stext = s.Stext, LinkName = s.LinkName, SectionType = s.SectionType, Sorder = s.Sorder,
                HelpText = s.HelpText, CommentsXmltagName = s.CommentsXmltagName, PreviousSectionId = s.SectionId
            });
            var newQuestions = questions.ToDictionary(q => q.QuestionId, q => new Question
            {
                Section = newSections[(int)q.SectionId!], Qtext = q.Qtext, Qorder = q.Qorder, HelpText = q.HelpText, OtherColumn = q.OtherColumn, ShortQuestionText = q.ShortQuestionText,
                XmltagName = q.XmltagName, SpecialXml = q.SpecialXml, RequiresLivingWageDefinition = q.RequiresLivingWageDefinition
            });
            var newHeadings = headings.ToDictionary(h => h.HeadingId, h => new Heading
            {
                Section = newSections[(int)h.SectionId!], Htext = h.Htext, Horder = h.Horder, QuestionType = h.QuestionType, AnswerTypeId = h.AnswerTypeId, HelpText = h.HelpText,
                Required = h.Required, Cfdaballoon = h.Cfdaballoon, MaxLength = h.MaxLength, HeadingTypeId = h.HeadingTypeId
            });
            _context.Parts.AddRange(newParts.Values);
            _context.Sections.AddRange(newSections.Values);
            _context.Questions.AddRange(newQuestions.Values);
            _context.Headings.AddRange(newHeadings.Values);
            // This save gives the new parts, sections, questions and headings their ids, which the
            // maps below read back for the rules that refer to them by id.
            _context.SaveChanges();

            var questionIds = newQuestions.ToDictionary(q => q.Key, q => q.Value.QuestionId);
            var headingIds = newHeadings.ToDictionary(h => h.Key, h => h.Value.HeadingId);
            var sectionIds = newSections.ToDictionary(s => s.Key, s => s.Value.SectionId);
            // A null reference counts as copied because it points at nothing. Otherwise the old id
            // must be among the copied rows, which keeps a rule that names a cell in an unchosen
            // part out of the new report.
            bool _Copied(Dictionary<int, int> ids, int? id) => id == null || ids.ContainsKey(id.Value);
            // Maps a nullable old id to its new id. It must only be called after _Copied has
            // passed, since an unknown id would throw KeyNotFoundException.
            int? _New(Dictionary<int, int> ids, int? id) => id == null ? null : ids[id.Value];

            var oldQuestionIds = questionIds.Keys.ToList();
            // Disabled cells are picked by their old question, and each is kept only when its
            // heading was copied too.
            _context.DisabledCells.AddRange(_context.DisabledCells.Where(d => oldQuestionIds.Contains(d.QuestionId)).AsNoTracking().ToList()
                .Where(d => _Copied(headingIds, d.HeadingId))
                .Select(d => new DisabledCell { QuestionId = questionIds[d.QuestionId], HeadingId = headingIds[d.HeadingId] }));
            _context.ValidationWarnings.AddRange(_context.ValidationWarnings.Where(w => oldQuestionIds.Contains(w.QuestionId)).AsNoTracking().ToList()
                .Where(w => _Copied(headingIds, w.HeadingId))
                .Select(w => new ValidationWarning
                {
                    QuestionId = questionIds[w.QuestionId], HeadingId = headingIds[w.HeadingId], Value1 = w.Value1, Operator1 = w.Operator1,
                    LogicalOperator = w.LogicalOperator, Operator2 = w.Operator2, Value2 = w.Value2
                }));
            // Every map whose This side is an old cell makes a map from the new cell back to that
            // old cell in fromReportId. So if question 10 under heading 20 becomes question 110
            // under heading 120, the new map links 110 and 120 to 10 and 20. A map without a
            // heading is not carried.
            _context.CoposYtyMaps.AddRange(_context.CoposYtyMaps.Where(m => oldQuestionIds.Contains((int)m.ThisQuestionId)).AsNoTracking().ToList()
                .Where(m => m.ThisHeadingId != null && _Copied(headingIds, m.ThisHeadingId))
                .Select(m => new CoposYtyMap
                {
                    ThisReportId = toReportId, ThisQuestionId = questionIds[(int)m.ThisQuestionId!], ThisHeadingId = headingIds[(int)m.ThisHeadingId!],
                    LastReportId = fromReportId, LastQuestionId = (int)m.ThisQuestionId, LastHeadingId = (int)m.ThisHeadingId
                }));
            // Auto-fills are picked by their target section. Each target reference and each
            // optional source reference must have been copied, so an auto-fill that reads from a
            // part left behind is dropped.
            _context.AutoFills.AddRange(_context.AutoFills.Where(a => oldSectionIds.Contains(a.ToSectionId)).AsNoTracking().ToList()
                .Where(a => _Copied(headingIds, a.ToHeadingId) && _Copied(questionIds, a.ToQuestionId) && _Copied(sectionIds, a.FromSectionId)
                    && _Copied(headingIds, a.FromHeadingId) && _Copied(questionIds, a.FromQuestionId))
                .Select(a => new AutoFill
                {
                    ToSectionId = sectionIds[a.ToSectionId], ToQuestionId = questionIds[a.ToQuestionId], ToHeadingId = headingIds[a.ToHeadingId],
                    FromSectionId = _New(sectionIds, a.FromSectionId), FromQuestionId = _New(questionIds, a.FromQuestionId), FromHeadingId = _New(headingIds, a.FromHeadingId)
                }));

            // Auto-completes and validators bring copies of their two groups.
            var groups = _context.Groups.Include(g => g.GroupItems2s)
                .Where(g => g.AutoCompleteLeftGroupNavigations.Any(a => oldSectionIds.Contains((int)a.SectionId)) || g.AutoCompleteRightGroupNavigations.Any(a => oldSectionIds.Contains((int)a.SectionId))
                    || g.ValidatorLeftGroupNavigations.Any(v => oldSectionIds.Contains((int)v.SectionId)) || g.ValidatorRightGroupNavigations.Any(v => oldSectionIds.Contains((int)v.SectionId)))
                .AsNoTracking().ToDictionary(g => g.GroupId);
            // A rule's group passes when it is null, or when it was loaded above and every one of
            // its items names copied cells only.
            bool _GroupCopied(int? groupId) => groupId == null || (groups.TryGetValue(groupId.Value, out Group? group)
                && group.GroupItems2s.All(i => _Copied(questionIds, i.QuestionId) && _Copied(headingIds, i.HeadingId)));
            // Each call builds a new group, so a group shared by two rules becomes two separate
            // groups. Items keep their order by Id and their references are mapped to the new ids.
            Group? _CopyGroup(int? groupId) => groupId == null ? null : new Group
            {
                GroupType = groups[groupId.Value].GroupType,
                ArithmeticOperator = groups[groupId.Value].ArithmeticOperator,
                GroupItems2s = groups[groupId.Value].GroupItems2s.OrderBy(i => i.Id)
                    .Select(i => new GroupItems2 { QuestionId = _New(questionIds, i.QuestionId), HeadingId = _New(headingIds, i.HeadingId) }).ToList()
            };
            // An auto-complete is copied only when both of its groups pass, and it gets fresh
            // copies of both groups.
            _context.AutoCompletes.AddRange(_context.AutoCompletes.Where(a => oldSectionIds.Contains((int)a.SectionId)).AsNoTracking().ToList()
                .Where(a => _GroupCopied(a.LeftGroup) && _GroupCopied(a.RightGroup))
                .Select(a => new AutoComplete { SectionId = sectionIds[(int)a.SectionId!], Operator = a.Operator, Corder = a.Corder, LeftGroupNavigation = _CopyGroup(a.LeftGroup), RightGroupNavigation = _CopyGroup(a.RightGroup) }));
            // Validators follow the same rule as auto-completes, keeping their operator, message
            // and severity.
            _context.Validators.AddRange(_context.Validators.Where(v => oldSectionIds.Contains((int)v.SectionId)).AsNoTracking().ToList()
                .Where(v => _GroupCopied(v.LeftGroup) && _GroupCopied(v.RightGroup))
                .Select(v => new Validator
                {
                    SectionId = sectionIds[(int)v.SectionId!], Operator = v.Operator, ErrorMessage = v.ErrorMessage, Severity = v.Severity,
                    LeftGroupNavigation = _CopyGroup(v.LeftGroup), RightGroupNavigation = _CopyGroup(v.RightGroup)
                }));
            // Saves the rules before the optional steps. Those steps call SaveChanges themselves
            // within the same transaction.
            _context.SaveChanges();

            // Each optional step runs only when asked and does nothing if the target already has
            // its own content of that kind.
            if (workPlan) _MigrateWorkPlanContent(toReportId, fromReportId);
            if (agencyQuestionnaire) _MigrateAgencyQuestionnaireContent(toReportId, fromReportId);
            if (discretionaryRequest) _MigrateDiscretionaryRequestContent(toReportId, fromReportId);
            transaction.Commit();
            return true;
        }

        /// <summary>
        /// The community action plan questions and the budget items, unless the report has its own.
        /// </summary>
        private void _MigrateWorkPlanContent(int toReportId, int fromReportId)
        {
            // Questions and budget items are checked separately, so a target with budget items but
            // no questions still gets the questions.
            if (!_context.CommunityActionPlanQuestions.Any(q => q.ReportId == toReportId))
                _context.CommunityActionPlanQuestions.AddRange(_context.CommunityActionPlanQuestions.Where(q => q.ReportId == fromReportId).AsNoTracking().ToList()
                    .Select(q => new CommunityActionPlanQuestion { ReportId = toReportId, Text = q.Text, Order = q.Order, CharacterLimit = q.CharacterLimit }));
            if (!_context.BudgetItems.Any(b => b.ReportId == toReportId))
                _context.BudgetItems.AddRange(_context.BudgetItems.Where(b => b.ReportId == fromReportId).AsNoTracking().ToList()
                    .Select(b => new BudgetItem
                    {
                        ReportId = toReportId, Text = b.Text, EsaText = b.EsaText, EsaCssClassName = b.EsaCssClassName, FormLevel = b.FormLevel,
                        IsHeader = b.IsHeader, IsTotal = b.IsTotal, Order = b.Order, WorkPlanOnly = b.WorkPlanOnly
                    }));
            _context.SaveChanges();
        }

        /// <summary>
        /// The questionnaire's sections, questions, items and follow-up questions, unless the report
        /// has its own. Copied questions and items name their origin, so answers can start from last
        /// year's.
        /// </summary>
        private void _MigrateAgencyQuestionnaireContent(int toReportId, int fromReportId)
        {
            // A target with any questionnaire section of its own gets nothing from this step.
            if (_context.AgencyQuestionnaireSections.Any(s => s.ReportId == toReportId)) return;
            // Maps each old section id to its new section, and the save that follows assigns the
            // new ids that the questions read through sections[...].Id.
            var sections = _context.AgencyQuestionnaireSections.Where(s => s.ReportId == fromReportId).AsNoTracking().ToList()
                .ToDictionary(s => s.Id, s => new AgencyQuestionnaireSection
                {
                    ReportId = toReportId, Name = s.Name, ForSubContractors = s.ForSubContractors, ForDiscretionary = s.ForDiscretionary,
                    HelpPageUrl = s.HelpPageUrl, Order = s.Order, CanSendBackSingleSection = s.CanSendBackSingleSection
                });
            _context.AgencyQuestionnaireSections.AddRange(sections.Values);
            _context.SaveChanges();

            var oldSectionIds = sections.Keys.ToList();
            // Each question records the question it came from, which is what lets an answer start
            // from last year's value.
            var questions = _context.AgencyQuestionnaireQuestions.Where(q => oldSectionIds.Contains(q.AgencyQuestionnaireSectionId)).AsNoTracking().ToList()
                .ToDictionary(q => q.Id, q => new AgencyQuestionnaireQuestion
                {
                    AgencyQuestionnaireSectionId = sections[q.AgencyQuestionnaireSectionId].Id, QuestionText = q.QuestionText, AgencyQuestionnaireQuestionType = q.AgencyQuestionnaireQuestionType,
                    MaxLength = q.MaxLength, Required = q.Required, AgencyQuestionnaireImportedAnswerType = q.AgencyQuestionnaireImportedAnswerType, Columns = q.Columns,
                    ListUnmetStandards = q.ListUnmetStandards, HasComments = q.HasComments, CommentsRequiredIfNo = q.CommentsRequiredIfNo, CommentsRequiredIfYes = q.CommentsRequiredIfYes,
                    CommentsRequiredIfNa = q.CommentsRequiredIfNa, CommentsPrompt = q.CommentsPrompt, CommentsMaxLength = q.CommentsMaxLength, Order = q.Order,
                    UsePreviousYearValue = q.UsePreviousYearValue, PreviousAgencyQuestionnaireQuestionId = q.Id, FollowUpQuestionsHtml = q.FollowUpQuestionsHtml,
                    HelpText = q.HelpText, MoreInformation = q.MoreInformation
                });
            _context.AgencyQuestionnaireQuestions.AddRange(questions.Values);
            // Saves the questions so their new ids exist before the items and follow-up questions
            // refer to them.
            _context.SaveChanges();

            var oldQuestionIds = questions.Keys.ToList();
            // Items record the item they came from, just as questions do, and are attached to the
            // new question by its new id.
            _context.AgencyQuestionnaireItems.AddRange(_context.AgencyQuestionnaireItems.Where(i => oldQuestionIds.Contains(i.AgencyQuestionnaireQuestionId)).AsNoTracking().ToList()
                .Select(i => new AgencyQuestionnaireItem { AgencyQuestionnaireQuestionId = questions[i.AgencyQuestionnaireQuestionId].Id, PreviousAgencyQuestionnaireItemId = i.Id, ItemText = i.ItemText, Order = i.Order }));
            _context.AgencyQuestionnaireFollowUpQuestions.AddRange(_context.AgencyQuestionnaireFollowUpQuestions.Where(f => oldQuestionIds.Contains(f.AgencyQuestionnaireQuestionId)).AsNoTracking().ToList()
                .Select(f => new AgencyQuestionnaireFollowUpQuestion
                {
                    AgencyQuestionnaireQuestionId = questions[f.AgencyQuestionnaireQuestionId].Id, Order = f.Order, AgencyQuestionnaireQuestionType = f.AgencyQuestionnaireQuestionType,
                    AgencyQuestionnaireRequiredType = f.AgencyQuestionnaireRequiredType, AgencyQuestionnaireValidationType = f.AgencyQuestionnaireValidationType, MaxLength = f.MaxLength
                }));
            _context.SaveChanges();
        }

        /// <summary>
        /// The discretionary request questions still in use, unless the report has its own.
        /// </summary>
        private void _MigrateDiscretionaryRequestContent(int toReportId, int fromReportId)
        {
            // Disposed questions are left out and every copy starts as not disposed, so the new
            // report has only active questions.
            if (_context.DiscretionaryRequestQuestions.Any(q => q.ReportId == toReportId)) return;
            _context.DiscretionaryRequestQuestions.AddRange(_context.DiscretionaryRequestQuestions.Where(q => q.ReportId == fromReportId && q.Disposed != true).AsNoTracking().ToList()
                .Select(q => new DiscretionaryRequestQuestion
                {
                    ReportId = toReportId, QuestionText = q.QuestionText, QuestionNumber = q.QuestionNumber, QuestionType = q.QuestionType,
                    MaxLength = q.MaxLength, Order = q.Order, Required = q.Required, Disposed = false
                }));
            _context.SaveChanges();
        }

        /// <summary>
        /// Copies each additional-indicator answer of fromReportId to the same question (by text) of
        /// the section copied from it in toReportId; answers already there stay. With
        /// nonQuartlerySectionsOnly, sections with quarter headings are left out.
        /// </summary>
        public void MigrateAdditionalIndicatorAnswers(int toReportId, int fromReportId, bool nonQuartlerySectionsOnly, Guid userLoginGuid)
        {
            // Needs MigrateReportContent to have run, because the sections are found through their
            // PreviousSectionId link to fromReportId.
            _CheckSystemAdministrator(userLoginGuid);
            var sections = _context.Sections.Where(s => s.Part!.ReportId == toReportId && s.PreviousSection!.Part!.ReportId == fromReportId).ToList();
            // Both the new sections and their source sections are loaded, so all headings and
            // questions come from two queries.
            var sectionIds = sections.Select(s => s.SectionId).Concat(sections.Select(s => (int)s.PreviousSectionId!)).ToList();
            var headings = _context.Headings.Where(h => sectionIds.Contains((int)h.SectionId)).ToList();
            var questions = _context.Questions.Where(q => sectionIds.Contains((int)q.SectionId)).ToList();
            var quarters = new int?[] { (int)QuestionTypeEnum.First, (int)QuestionTypeEnum.Second, (int)QuestionTypeEnum.Third, (int)QuestionTypeEnum.Fourth };

            // (last year's question and heading) -> (this year's question and heading)
            var cells = new Dictionary<(int, int), (int QuestionId, int HeadingId)>();
            foreach (Section section in sections)
            {
                // With the flag set, a section having any heading for one of the four quarters is
                // skipped as a whole.
                if (nonQuartlerySectionsOnly && headings.Any(h => h.SectionId == section.SectionId && quarters.Contains(h.QuestionType))) continue;
                // Only the first additional-indicator heading on each side is used, and a section
                // lacking one on either side is skipped.
                Heading? heading = headings.FirstOrDefault(h => h.SectionId == section.SectionId && h.HeadingTypeId == (int)HeadingTypeEnum.AdditionalIndicator);
                Heading? previousHeading = headings.FirstOrDefault(h => h.SectionId == section.PreviousSectionId && h.HeadingTypeId == (int)HeadingTypeEnum.AdditionalIndicator);
                if (heading == null || previousHeading == null) continue;
                foreach (Question question in questions.Where(q => q.SectionId == section.SectionId))
                {
                    // Questions are matched by exact text, so a reworded question gets no answers,
                    // and among same-text source questions the first one found wins.
                    Question? previousQuestion = questions.FirstOrDefault(q => q.SectionId == section.PreviousSectionId && q.Qtext == question.Qtext);
                    if (previousQuestion != null) cells[(previousQuestion.QuestionId, previousHeading.HeadingId)] = (question.QuestionId, heading.HeadingId);
                }
            }

            var previousHeadingIds = cells.Keys.Select(k => k.Item2).Distinct().ToList();
            var newHeadingIds = cells.Values.Select(v => v.HeadingId).Distinct().ToList();
            // Answers already in the target are read once as agency, question and heading, so an
            // answer already entered this year is never overwritten.
            var existing = _context.Answers.Where(a => a.ReportId == toReportId && newHeadingIds.Contains(a.HeadingId))
                .Select(a => new { a.AgencyId, a.QuestionId, a.HeadingId }).ToList();
            // Only answers under the mapped source headings are read; an answer outside a mapped
            // cell finds no entry in cells and is skipped.
            foreach (Answer answer in _context.Answers.Where(a => a.ReportId == fromReportId && previousHeadingIds.Contains(a.HeadingId)).AsNoTracking().ToList())
            {
                if (!cells.TryGetValue((answer.QuestionId, answer.HeadingId), out var cell)
                    || existing.Any(e => e.AgencyId == answer.AgencyId && e.QuestionId == cell.QuestionId && e.HeadingId == cell.HeadingId)) continue;
                // The copy carries the integer, decimal and text values; any other column of the
                // answer is not set.
                _context.Answers.Add(new Answer
                {
                    ReportId = toReportId, AgencyId = answer.AgencyId, QuestionId = cell.QuestionId, HeadingId = cell.HeadingId,
                    TypeInt = answer.TypeInt, TypeDec = answer.TypeDec, TypeVarChar = answer.TypeVarChar
                });
            }
            _context.SaveChanges();
        }

        /// <summary>
        /// Gives each part of toReportId that was copied from a part of fromReportId the user
        /// permissions of that part, where the user has none on it yet.
        /// </summary>
        public void MigrateUserPermissions(int toReportId, int fromReportId, Guid userLoginGuid)
        {
            _CheckSystemAdministrator(userLoginGuid);
            // Needs MigrateReportContent first: only parts of toReportId linked through
            // PreviousPartId to a part of fromReportId are handled.
            var parts = _context.Parts.Where(p => p.ReportId == toReportId && p.PreviousPart!.ReportId == fromReportId).ToList();
            var partIds = parts.Select(p => p.PartId).Concat(parts.Select(p => (int)p.PreviousPartId!)).ToList();
            // Loads the permissions of both the new parts and their source parts, which lets the
            // check below see who already has access to a new part.
            var permissions = _context.UserPermissions.Where(u => partIds.Contains(u.PartId)).ToList();
            foreach (Part part in parts)
            {
                // If the old part gives users A and B access and the new part already has A, only
                // B's permission is copied, with its read, write and no-access flags. Running this
                // again adds nothing new.
                _context.UserPermissions.AddRange(permissions
                    .Where(u => u.PartId == part.PreviousPartId && !permissions.Any(e => e.PartId == part.PartId && e.UserId == u.UserId))
                    .Select(u => new UserPermission { PartId = part.PartId, UserId = u.UserId, ReadAccess = u.ReadAccess, WriteAccess = u.WriteAccess, NoAccess = u.NoAccess })
                    .ToList());
            }
            _context.SaveChanges();
        }

        /// <summary>
        /// Carries each initiative that goes on past fromReportId (status Active or Completed - Still
        /// Delivering Value, not disposed) into toReportId: its details with the year-end fields
        /// (status, progress, impact, lesson) left open, and its domains, partners, strategies and
        /// indicators. Initiatives already in toReportId stay as they are.
        /// </summary>
        public void MigrateInitiatives(int toReportId, int fromReportId, Guid userLoginGuid)
        {
            _CheckSystemAdministrator(userLoginGuid);
            // Only these two statuses carry forward; an initiative without a status, or with any
            // other status, stays behind.
            var goingOn = new int?[] { (int)InitiativeStatus.Active, (int)InitiativeStatus.CompletedStillDeliveringValue };
            // An initiative that already has details in toReportId is excluded here. Its domains,
            // partners, strategies and indicators are then left alone too, because they follow
            // initiativeIds.
            var details = _context.M3CommunityDetails.Where(d => d.ReportId == fromReportId && goingOn.Contains(d.StatusId) && d.Initiative.Disposed != 1
                && !_context.M3CommunityDetails.Any(t => t.ReportId == toReportId && t.InitiativeId == d.InitiativeId)).AsNoTracking().ToList();
            var initiativeIds = details.Select(d => d.InitiativeId).ToList();
            // The status is left unset on the new details, and Completed is false with Impact and
            // Lesson empty. The plan itself, such as goal, problem, community, duration, partners
            // and funding flags, is copied.
            _context.M3CommunityDetails.AddRange(details.Select(d => new M3CommunityDetail
            {
                InitiativeId = d.InitiativeId, ReportId = toReportId, Completed = false, Impact = "", Lesson = "", IncludesCsbgFunds = d.IncludesCsbgFunds, IncludesCaresFunds = d.IncludesCaresFunds,
                IncludesDisasterSupplementalFunds = d.IncludesDisasterSupplementalFunds, CommunityId = d.CommunityId, CommunityOtherText = d.CommunityOtherText,
                DurationId = d.DurationId, DurationNarrative = d.DurationNarrative, Goal = d.Goal, Problem = d.Problem, NonReportable = d.NonReportable,
                PartnershipTypeId = d.PartnershipTypeId, PartnerNarrative = d.PartnerNarrative
            }));
            // Domain, partner, strategy and indicator rows are copied only for the carried
            // initiatives and are moved to toReportId with their agency kept.
            _context.M3CommunityDomains.AddRange(_context.M3CommunityDomains.Where(x => x.ReportId == fromReportId && initiativeIds.Contains(x.InitiativeId)).AsNoTracking().ToList()
                .Select(x => new M3CommunityDomain { InitiativeId = x.InitiativeId, AgencyId = x.AgencyId, DomainId = x.DomainId, ReportId = toReportId }));
            _context.M3CommunityPartners.AddRange(_context.M3CommunityPartners.Where(x => x.ReportId == fromReportId && initiativeIds.Contains(x.InitiativeId)).AsNoTracking().ToList()
                .Select(x => new M3CommunityPartner { InitiativeId = x.InitiativeId, AgencyId = x.AgencyId, PartnerType = x.PartnerType, Partners = x.Partners, ReportId = toReportId }));
            _context.M3CommunityStrategies.AddRange(_context.M3CommunityStrategies.Where(x => x.ReportId == fromReportId && initiativeIds.Contains(x.InitiativeId)).AsNoTracking().ToList()
                .Select(x => new M3CommunityStrategy { InitiativeId = x.InitiativeId, AgencyId = x.AgencyId, StrategyId = x.StrategyId, OtherText = x.OtherText, ReportId = toReportId }));
            _context.M3CommunityIndicators.AddRange(_context.M3CommunityIndicators.Where(x => x.ReportId == fromReportId && initiativeIds.Contains(x.InitiativeId)).AsNoTracking().ToList()
                .Select(x => new M3CommunityIndicator { InitiativeId = x.InitiativeId, AgencyId = x.AgencyId, IndicatorId = x.IndicatorId, HasReport = x.HasReport, OtherText = x.OtherText, ReportId = toReportId }));
            // A single save writes the details and all four kinds of linked rows together.
            _context.SaveChanges();
        }

        /// <summary>
        /// Copies the export tag names of the module 3 indicators and strategies that toReportId
        /// doesn't name yet.
        /// </summary>
        public void MigrateModule3TagNames(int toReportId, int fromReportId, Guid userLoginGuid)
        {
            _CheckSystemAdministrator(userLoginGuid);
            // Indicators that toReportId already has a tag name for are skipped, so its own names
            // stay as they are.
            var indicatorIds = _context.M3InitiativeIndicatorExports.Where(e => e.ReportId == toReportId).Select(e => e.IndicatorId).ToList();
            _context.M3InitiativeIndicatorExports.AddRange(_context.M3InitiativeIndicatorExports.Where(e => e.ReportId == fromReportId && !indicatorIds.Contains(e.IndicatorId)).AsNoTracking().ToList()
                .Select(e => new M3InitiativeIndicatorExport { IndicatorId = e.IndicatorId, ReportId = toReportId, XmltagName = e.XmltagName, CheckTagName = e.CheckTagName }));
            // Strategy tag names follow the same rule, keyed by strategy id.
            var strategyIds = _context.M3StrategyExports.Where(e => e.ReportId == toReportId).Select(e => e.StrategyId).ToList();
            _context.M3StrategyExports.AddRange(_context.M3StrategyExports.Where(e => e.ReportId == fromReportId && !strategyIds.Contains(e.StrategyId)).AsNoTracking().ToList()
                .Select(e => new M3StrategyExport { StrategyId = e.StrategyId, ReportId = toReportId, XmltagName = e.XmltagName, OtherTextTagName = e.OtherTextTagName }));
            _context.SaveChanges();
        }

        /// <summary>
        /// Copies the production plans of fromReportId with their budget columns, categories, items
        /// and disabled cells into toReportId. False, with nothing copied, for a user who isn't a
        /// system administrator, a report with no plans to copy, or one that has plans already.
        /// </summary>
        public bool MigrateWapReport(int toReportId, int fromReportId, User User)
        {
            // Refuses when any production plan already exists in toReportId, so plans are copied
            // once or not at all.
            if (!_IsSystemAdministrator(User) || toReportId == fromReportId || !_context.Reports.Any(r => r.ReportId == toReportId)
                || _context.ProductionPlans.Any(p => p.ReportId == toReportId))
                return false;
            // The whole plan tree is read in one query without tracking, so building the copies
            // leaves the originals unchanged.
            var plans = _context.ProductionPlans.Where(p => p.ReportId == fromReportId)
                .Include(p => p.WapBudgetColumns)
                .Include(p => p.WapBudgetCategories).ThenInclude(c => c.WapBudgetItems).ThenInclude(i => i.WapBudgetItemDisabledColumns)
                .AsNoTracking().ToList();
            // A source with no plans returns false with nothing written.
            if (!plans.Any()) return false;

            foreach (ProductionPlan plan in plans)
            {
                // Maps each old column id to its new column, so a copied disabled cell can point
                // at the new column object before any ids exist.
                var columns = plan.WapBudgetColumns.ToDictionary(c => c.Id, c => new WapBudgetColumn
                {
                    Name = c.Name, WapBudgetColumnType = c.WapBudgetColumnType, Order = c.Order, IncludeInTotals = c.IncludeInTotals,
                    ShowFullBudgetTotal = c.ShowFullBudgetTotal, AcpuRequiredIfDataPresent = c.AcpuRequiredIfDataPresent
                });
#pragma warning disable CS0618 // the contract number is kept per agency now; the column still wants a value
                // Builds the plan, its columns, categories, items and disabled cells as one object
                // graph, so EF Core inserts them all and sets the foreign keys.
                _context.ProductionPlans.Add(new ProductionPlan
                {
                    ContractNumber = "", Name = plan.Name, ShortName = plan.ShortName, ReportId = toReportId, StartDate = plan.StartDate, EndDate = plan.EndDate,
                    MasterAgreementPeriodStartDate = plan.MasterAgreementPeriodStartDate, MasterAgreementPeriodEndDate = plan.MasterAgreementPeriodEndDate,
                    FundingViewName = plan.FundingViewName, ProductionPlanLinkName = plan.ProductionPlanLinkName, BudgetHeaderText = plan.BudgetHeaderText,
                    ReviewLinkText = plan.ReviewLinkText, HealthAndSafteyPercentage = plan.HealthAndSafteyPercentage, AcpuRequired = plan.AcpuRequired,
                    AcpuMax = plan.AcpuMax, NavigationTreeText = plan.NavigationTreeText,
                    WapBudgetColumns = columns.Values.ToList(),
                    WapBudgetCategories = plan.WapBudgetCategories.Select(c => new WapBudgetCategory
                    {
                        Name = c.Name, WapBudgetCategoryType = c.WapBudgetCategoryType, Order = c.Order,
                        WapBudgetItems = c.WapBudgetItems.Select(i => new WapBudgetItem
                        {
                            Name = i.Name, Order = i.Order, WapBudgetItemType = i.WapBudgetItemType,
                            WapBudgetItemDisabledColumns = i.WapBudgetItemDisabledColumns.Select(d => new WapBudgetItemDisabledColumn { WapBudgetColumn = columns[d.WapBudgetColumnId] }).ToList()
                        }).ToList()
                    }).ToList()
                });
#pragma warning restore CS0618
            }
            // Every plan is written in one SaveChanges, which EF Core runs in a single transaction
            // by default, so a failure leaves none of the plans half copied.
            _context.SaveChanges();
            return true;
        }
    }
}

/*
 * Edits a report's structure of parts, sections, questions and headings, with the disabled cells
 * between questions and headings, and builds read-only views of the rules tied to them. Each
 * change resolves the target's report and passes _CheckContentChangesAllowed. It then saves and
 * returns a fresh GetContentManagementViewModel of the whole report. Reordering goes through
 * _Move, which renumbers the siblings; deletes run in a transaction and use bulk ExecuteDelete to
 * remove referencing rows before the rows they reference. The rule views need only a known login
 * and share _GetSections, _GetGroups and the group helpers.
 */
using System.Globalization;
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.ContentManagement;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.ContentManagementService
{
    /// <summary>
    /// Dispose disposes the injected context.
    /// </summary>
    public class ContentManagementService : IContentManagementService, IDisposable
    {
        private readonly COPOSWebContext _context;

        public ContentManagementService(COPOSWebContext context)
        {
            _context = context;
        }

        public void Dispose()
        {
            _context.Dispose();
        }

        private User _GetLoggedInUser(Guid userLoginGuid)
        {
            // An unknown login guid throws.
            var loggedInUser = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            if (loggedInUser == null) throw new Exception("User Not Found");
            return loggedInUser;
        }

        /// <summary>
        /// Content changes only by a system administrator and only while no agency has answered the
        /// report, because answers hang on its questions and headings.
        /// </summary>
        private bool _ContentChangesAllowed(User loggedInUser, int? reportId)
        {
            return loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator) && !_context.Answers.Any(a => a.ReportId == reportId);
        }

        /// <summary>
        /// Throws unless the user may change the report's content; returns the report id.
        /// </summary>
        private int _CheckContentChangesAllowed(int? reportId, Guid userLoginGuid)
        {
            // A refusal throws UnauthorizedAccessException, unlike the plain Exception for an
            // unknown user.
            if (!_ContentChangesAllowed(_GetLoggedInUser(userLoginGuid), reportId))
                throw new UnauthorizedAccessException("The content of this report can't be changed.");
            return reportId!.Value;
        }

        private int? _GetSectionReportId(int? sectionId)
        {
            // Single throws for an unknown section; the report is found through the section's
            // part.
            return _context.Sections.Where(s => s.SectionId == sectionId).Select(s => s.Part!.ReportId).Single();
        }

        public ContentManagementViewModel GetContentManagementViewModel(int reportId, bool matrixSectionsOnly, Guid userLoginGuid)
        {
            User loggedInUser = _GetLoggedInUser(userLoginGuid);
            // With matrixSectionsOnly only Matrix sections are kept; the id breaks ties in Sorder,
            // so the order is stable.
            var sections = _context.Sections
                .Where(s => s.Part!.ReportId == reportId && (!matrixSectionsOnly || s.SectionType == (int)SectionTypeEnum.Matrix))
                .OrderBy(s => s.Sorder).ThenBy(s => s.SectionId).ToList();
            var sectionIds = sections.Select(s => s.SectionId).ToList();
            // Questions, headings and disabled cells for all chosen sections are loaded in three
            // queries and split per section in memory.
            var questions = _context.Questions.Where(q => sectionIds.Contains((int)q.SectionId)).OrderBy(q => q.Qorder).ThenBy(q => q.QuestionId).ToList();
            var headings = _context.Headings.Where(h => sectionIds.Contains((int)h.SectionId)).OrderBy(h => h.Horder).ThenBy(h => h.HeadingId).ToList();
            var questionIds = questions.Select(q => q.QuestionId).ToList();
            var disabledCells = _context.DisabledCells.Where(d => questionIds.Contains(d.QuestionId)).ToList();
            // A cell is enabled unless a DisabledCell row names its question and heading; the two
            // enabled lists below read the same rows from either side.
            bool _IsEnabled(int questionId, int headingId) => !disabledCells.Any(d => d.QuestionId == questionId && d.HeadingId == headingId);

            // Every part of the report is listed, so with matrixSectionsOnly a part without Matrix
            // sections gets an empty section list. ContentChangesAllowed runs the same test the
            // change methods enforce, so the page knows whether editing is open.
            return new ContentManagementViewModel
            {
                Parts = _context.Parts.Where(p => p.ReportId == reportId).OrderBy(p => p.LinkOrder).ThenBy(p => p.PartId).ToList().Select(p => new PartDTO(p)
                {
                    Sections = sections.Where(s => s.PartId == p.PartId).Select(s =>
                    {
                        var dto = _ToSectionDTO(s);
                        var sectionQuestions = questions.Where(q => q.SectionId == s.SectionId).ToList();
                        var sectionHeadings = headings.Where(h => h.SectionId == s.SectionId).ToList();
                        // Example: a section with headings 10, 11 and 12 and one disabled cell for
                        // question 5 and heading 11 gives question 5 EnabledHeadingIds [10, 12],
                        // and heading 11's EnabledQuestionIds leave out 5.
                        dto.Questions = sectionQuestions.Select(q => new QuestionDTO
                        {
                            QuestionId = q.QuestionId,
                            SectionId = s.SectionId,
                            Qtext = q.Qtext,
                            Qorder = q.Qorder,
                            HelpText = q.HelpText,
                            OtherColumn = q.OtherColumn == true,
                            ShortQuestionText = q.ShortQuestionText,
                            XmltagName = q.XmltagName,
                            SpecialXml = q.SpecialXml == true,
                            RequiresLivingWageDefinition = q.RequiresLivingWageDefinition == true,
                            EnabledHeadingIds = sectionHeadings.Where(h => _IsEnabled(q.QuestionId, h.HeadingId)).Select(h => h.HeadingId).ToList()
                        }).ToList();
                        // QuestionTypeText is the QuestionTypeEnum name, or the number for an id
                        // that has no member.
                        dto.Headings = sectionHeadings.Select(h => new HeadingDTO
                        {
                            HeadingId = h.HeadingId,
                            SectionId = s.SectionId,
                            Htext = h.Htext,
                            Horder = h.Horder,
                            QuestionTypeId = h.QuestionType,
                            QuestionTypeText = h.QuestionType == null ? null : ((QuestionTypeEnum)h.QuestionType).ToString(),
                            AnswerTypeId = h.AnswerTypeId,
                            HelpText = h.HelpText,
                            Required = h.Required == true,
                            Cfdaballoon = h.Cfdaballoon == true,
                            MaxLength = h.MaxLength,
                            HeadingTypeId = h.HeadingTypeId,
                            EnabledQuestionIds = sectionQuestions.Where(q => _IsEnabled(q.QuestionId, h.HeadingId)).Select(q => q.QuestionId).ToList()
                        }).ToList();
                        return dto;
                    }).ToList()
                }).ToList(),
                SectionTypes = _context.SectionTypes.OrderBy(t => t.Id).Select(t => new SectionTypeDTO { SectionTypeId = t.Id, SectionTypeName = t.SectionType1 }).ToList(),
                AnswerTypes = _context.AnswerTypes.OrderBy(t => t.AnswerTypeId).Select(t => new AnswerTypeDTO { AnswerTypeId = t.AnswerTypeId, AnswerTypeName = t.AnswerType1 }).ToList(),
                QuestionTypes = _context.QuestionTypes.OrderBy(t => t.QuestionTypeId).Select(t => new QuestionTypeDTO { QuestionTypeId = t.QuestionTypeId, QuestionTypeName = t.QuestionTypeName }).ToList(),
                HeadingTypes = _context.HeadingTypes.OrderBy(t => t.HeadingTypeId).Select(t => new HeadingTypeDTO { HeadingTypeId = t.HeadingTypeId, HeadingTypeName = t.HeadingTypeName }).ToList(),
                ContentChangesAllowed = _ContentChangesAllowed(loggedInUser, reportId)
            };
        }

        private static SectionDTO _ToSectionDTO(Section section)
        {
            return new SectionDTO
            {
                SectionId = section.SectionId,
                Sname = section.Sname,
                Stext = section.Stext,
                PartId = section.PartId ?? 0,
                LinkName = section.LinkName,
                SectionTypeId = section.SectionType,
                Sorder = section.Sorder,
                HelpText = section.HelpText,
                CommentsXmltagName = section.CommentsXmltagName
            };
        }

        public ContentManagementViewModel SavePart(PartDTO part, Guid userLoginGuid)
        {
            // A part id not found means a new part; an existing part keeps its own report,
            // whatever ReportId the DTO carries.
            Part? existing = _context.Parts.SingleOrDefault(p => p.PartId == part.PartId);
            int reportId = _CheckContentChangesAllowed(existing?.ReportId ?? part.ReportId, userLoginGuid);
            // With parts at LinkOrder 1 to 3 the new part gets 4; with none, Max is null and it
            // gets 1.
            if (existing == null)
            {
                // A new part goes after the report's last part.
                existing = new Part { ReportId = reportId, LinkOrder = (_context.Parts.Where(p => p.ReportId == reportId).Max(p => p.LinkOrder) ?? 0) + 1 };
                _context.Parts.Add(existing);
            }
            existing.Ptext = part.Ptext;
            existing.LinkName = part.LinkName;
            existing.OrgStandard = part.OrgStandard;
            _context.SaveChanges();
            // Every change returns the whole report unfiltered, so the page redraws from saved
            // data.
            return GetContentManagementViewModel(reportId, false, userLoginGuid);
        }

        public ContentManagementViewModel MovePart(int partId, string direction, Guid userLoginGuid)
        {
            Part part = _context.Parts.Single(p => p.PartId == partId);
            int reportId = _CheckContentChangesAllowed(part.ReportId, userLoginGuid);
            // Siblings are ordered as the view shows them, so up and down match the page.
            var parts = _context.Parts.Where(p => p.ReportId == reportId).OrderBy(p => p.LinkOrder).ThenBy(p => p.PartId).ToList();
            _Move(parts, part, direction, (p, order) => p.LinkOrder = order);
            return GetContentManagementViewModel(reportId, false, userLoginGuid);
        }

        public ContentManagementViewModel DeletePart(int partId, Guid userLoginGuid)
        {
            Part part = _context.Parts.Single(p => p.PartId == partId);
            int reportId = _CheckContentChangesAllowed(part.ReportId, userLoginGuid);
            // If any step throws, the transaction is disposed uncommitted and every delete is
            // rolled back.
            using (var transaction = _context.Database.BeginTransaction())
            {
                // Sections and everything under them go first, before the part they reference.
                _DeleteSections(_context.Sections.Where(s => s.PartId == partId).Select(s => s.SectionId).ToList());
                // Parts of later years that came from this one lose the link; its user permissions go with it.
                _context.Parts.Where(p => p.PreviousPartId == partId).ExecuteUpdate(u => u.SetProperty(p => p.PreviousPartId, (int?)null));
                // ExecuteDelete runs in the database inside the transaction, bypassing tracked
                // entities.
                _context.Parts.Where(p => p.PartId == partId).ExecuteDelete();
                transaction.Commit();
            }
            return GetContentManagementViewModel(reportId, false, userLoginGuid);
        }

        public ContentManagementViewModel SaveSection(SectionDTO section, Guid userLoginGuid)
        {
            Section? existing = _context.Sections.SingleOrDefault(s => s.SectionId == section.SectionId);
            // An existing section stays in its own part; only a new one takes the DTO's PartId.
            int partId = existing?.PartId ?? section.PartId;
            // Single throws for an unknown part.
            int reportId = _CheckContentChangesAllowed(_context.Parts.Where(p => p.PartId == partId).Select(p => p.ReportId).Single(), userLoginGuid);
            if (existing == null)
            {
                // A new section goes after the part's last, or gets 1 when the part has none.
                existing = new Section { PartId = partId, Sorder = (_context.Sections.Where(s => s.PartId == partId).Max(s => s.Sorder) ?? 0) + 1 };
                _context.Sections.Add(existing);
            }
            existing.Sname = section.Sname;
            existing.Stext = section.Stext;
            existing.LinkName = section.LinkName;
            existing.SectionType = section.SectionTypeId;
            existing.HelpText = section.HelpText;
            existing.CommentsXmltagName = section.CommentsXmltagName;
            _context.SaveChanges();
            return GetContentManagementViewModel(reportId, false, userLoginGuid);
        }

        public ContentManagementViewModel MoveSection(int sectionId, string direction, Guid userLoginGuid)
        {
            Section section = _context.Sections.Single(s => s.SectionId == sectionId);
            // The section is loaded first, so an unknown id throws before the permission check.
            int reportId = _CheckContentChangesAllowed(_GetSectionReportId(sectionId), userLoginGuid);
            var sections = _context.Sections.Where(s => s.PartId == section.PartId).OrderBy(s => s.Sorder).ThenBy(s => s.SectionId).ToList();
            _Move(sections, section, direction, (s, order) => s.Sorder = order);
            return GetContentManagementViewModel(reportId, false, userLoginGuid);
        }

        public ContentManagementViewModel DeleteSection(int sectionId, Guid userLoginGuid)
        {
            // _GetSectionReportId throws for an unknown section id.
            int reportId = _CheckContentChangesAllowed(_GetSectionReportId(sectionId), userLoginGuid);
            using (var transaction = _context.Database.BeginTransaction())
            {
                _DeleteSections(new List<int> { sectionId });
                transaction.Commit();
            }
            return GetContentManagementViewModel(reportId, false, userLoginGuid);
        }

        public ContentManagementViewModel SaveQuestion(QuestionDTO question, Guid userLoginGuid)
        {
            Question? existing = _context.Questions.SingleOrDefault(q => q.QuestionId == question.QuestionId);
            int sectionId = existing?.SectionId ?? question.SectionId;
            int reportId = _CheckContentChangesAllowed(_GetSectionReportId(sectionId), userLoginGuid);
            if (existing == null)
            {
                // A new question goes last in its section, or gets 1 when the section has none.
                existing = new Question { SectionId = sectionId, Qorder = (_context.Questions.Where(q => q.SectionId == sectionId).Max(q => q.Qorder) ?? 0) + 1 };
                _context.Questions.Add(existing);
            }
            existing.Qtext = question.Qtext;
            existing.HelpText = question.HelpText;
            existing.OtherColumn = question.OtherColumn;
            existing.ShortQuestionText = question.ShortQuestionText;
            existing.XmltagName = question.XmltagName;
            existing.SpecialXml = question.SpecialXml;
            existing.RequiresLivingWageDefinition = question.RequiresLivingWageDefinition;
            _context.SaveChanges();
            // A null list leaves the question's disabled cells alone; an empty list disables every
            // heading of the section.
            if (question.EnabledHeadingIds != null)
            {
                // The section's headings that the question doesn't enable become disabled cells.
                _context.DisabledCells.RemoveRange(_context.DisabledCells.Where(d => d.QuestionId == existing.QuestionId));
                // With section headings 10, 11 and 12 and enabled ids [10], the rows are
                // (question, 11) and (question, 12); the second save stores the replacement.
                _context.DisabledCells.AddRange(_context.Headings.Where(h => h.SectionId == sectionId && !question.EnabledHeadingIds.Contains(h.HeadingId))
                    .Select(h => h.HeadingId).ToList().Select(headingId => new DisabledCell { QuestionId = existing.QuestionId, HeadingId = headingId }));
                _context.SaveChanges();
            }
            return GetContentManagementViewModel(reportId, false, userLoginGuid);
        }

        public ContentManagementViewModel MoveQuestion(int questionId, string direction, Guid userLoginGuid)
        {
            Question question = _context.Questions.Single(q => q.QuestionId == questionId);
            int reportId = _CheckContentChangesAllowed(_GetSectionReportId(question.SectionId), userLoginGuid);
            var questions = _context.Questions.Where(q => q.SectionId == question.SectionId).OrderBy(q => q.Qorder).ThenBy(q => q.QuestionId).ToList();
            _Move(questions, question, direction, (q, order) => q.Qorder = order);
            return GetContentManagementViewModel(reportId, false, userLoginGuid);
        }

        public ContentManagementViewModel DeleteQuestion(int questionId, Guid userLoginGuid)
        {
            Question question = _context.Questions.Single(q => q.QuestionId == questionId);
            int reportId = _CheckContentChangesAllowed(_GetSectionReportId(question.SectionId), userLoginGuid);
            using (var transaction = _context.Database.BeginTransaction())
            {
                // Only the question goes; the empty heading list deletes no headings.
                _DeleteCells(new List<int> { questionId }, new List<int>());
                transaction.Commit();
            }
            return GetContentManagementViewModel(reportId, false, userLoginGuid);
        }

        public ContentManagementViewModel SaveHeading(HeadingDTO heading, Guid userLoginGuid)
        {
            Heading? existing = _context.Headings.SingleOrDefault(h => h.HeadingId == heading.HeadingId);
            int sectionId = existing?.SectionId ?? heading.SectionId;
            int reportId = _CheckContentChangesAllowed(_GetSectionReportId(sectionId), userLoginGuid);
            if (existing == null)
            {
                // A new heading goes last in its section, or gets 1 when the section has none.
                existing = new Heading { SectionId = sectionId, Horder = (_context.Headings.Where(h => h.SectionId == sectionId).Max(h => h.Horder) ?? 0) + 1 };
                _context.Headings.Add(existing);
            }
            existing.Htext = heading.Htext;
            existing.QuestionType = heading.QuestionTypeId;
            existing.AnswerTypeId = heading.AnswerTypeId;
            existing.HelpText = heading.HelpText;
            existing.Required = heading.Required;
            existing.Cfdaballoon = heading.Cfdaballoon;
            existing.MaxLength = heading.MaxLength;
            existing.HeadingTypeId = heading.HeadingTypeId;
            _context.SaveChanges();
            // As for questions: null leaves the heading's disabled cells alone, and an empty list
            // disables every question of the section.
            if (heading.EnabledQuestionIds != null)
            {
                // The section's questions that the heading doesn't enable become disabled cells.
                _context.DisabledCells.RemoveRange(_context.DisabledCells.Where(d => d.HeadingId == existing.HeadingId));
                _context.DisabledCells.AddRange(_context.Questions.Where(q => q.SectionId == sectionId && !heading.EnabledQuestionIds.Contains(q.QuestionId))
                    .Select(q => q.QuestionId).ToList().Select(questionId => new DisabledCell { QuestionId = questionId, HeadingId = existing.HeadingId }));
                _context.SaveChanges();
            }
            return GetContentManagementViewModel(reportId, false, userLoginGuid);
        }

        public ContentManagementViewModel MoveHeading(int headingId, string direction, Guid userLoginGuid)
        {
            Heading heading = _context.Headings.Single(h => h.HeadingId == headingId);
            int reportId = _CheckContentChangesAllowed(_GetSectionReportId(heading.SectionId), userLoginGuid);
            var headings = _context.Headings.Where(h => h.SectionId == heading.SectionId).OrderBy(h => h.Horder).ThenBy(h => h.HeadingId).ToList();
            _Move(headings, heading, direction, (h, order) => h.Horder = order);
            return GetContentManagementViewModel(reportId, false, userLoginGuid);
        }

        public ContentManagementViewModel DeleteHeading(int headingId, Guid userLoginGuid)
        {
            Heading heading = _context.Headings.Single(h => h.HeadingId == headingId);
            int reportId = _CheckContentChangesAllowed(_GetSectionReportId(heading.SectionId), userLoginGuid);
            using (var transaction = _context.Database.BeginTransaction())
            {
                // Only the heading goes; the empty question list deletes no questions.
                _DeleteCells(new List<int>(), new List<int> { headingId });
                transaction.Commit();
            }
            return GetContentManagementViewModel(reportId, false, userLoginGuid);
        }

        /// <summary>
        /// Numbers the siblings 1, 2, 3… in their current order (closing gaps and nulls), then swaps
        /// the item with its neighbour above ("up") or below ("down"). At either end nothing moves.
        /// </summary>
        private void _Move<T>(List<T> siblings, T item, string direction, Action<T, int> setOrder)
        {
            // Direction is matched ignoring case; any other value throws before anything changes.
            int step = string.Equals(direction, "up", StringComparison.OrdinalIgnoreCase) ? -1
                : string.Equals(direction, "down", StringComparison.OrdinalIgnoreCase) ? 1
                : throw new ArgumentException("Unknown direction: " + direction);
            // The item and the siblings come from the same context, so the tracked item is the
            // same instance found in the list.
            int index = siblings.IndexOf(item);
            // Example: A, B, C with orders 1, 3, 3 and C moved up become A, C, B numbered 1, 2, 3;
            // A moved up stays first but is still renumbered.
            if (index + step >= 0 && index + step < siblings.Count)
            {
                siblings.RemoveAt(index);
                siblings.Insert(index + step, item);
            }
            for (int i = 0; i < siblings.Count; i++)
                setOrder(siblings[i], i + 1);
            // Saves the new order numbers of every sibling together.
            _context.SaveChanges();
        }

        /// <summary>
        /// Deletes sections with their questions, headings, auto-completes, validators and
        /// auto-fills. Completion and modification rows go by cascade.
        /// </summary>
        private void _DeleteSections(List<int> sectionIds)
        {
            // These stay queries until run; the group ids are read with ToList before the rules
            // are deleted, since afterwards the queries would find nothing.
            var autoCompletes = _context.AutoCompletes.Where(a => sectionIds.Contains((int)a.SectionId));
            var validators = _context.Validators.Where(v => sectionIds.Contains((int)v.SectionId));
            var groupIds = autoCompletes.Select(a => a.LeftGroup).Concat(autoCompletes.Select(a => a.RightGroup))
                .Concat(validators.Select(v => v.LeftGroup)).Concat(validators.Select(v => v.RightGroup)).ToList();
            autoCompletes.ExecuteDelete();
            validators.ExecuteDelete();
            // Group items go before their groups; a group an overview rule still uses is kept.
            _context.GroupItems2s.Where(i => groupIds.Contains(i.GroupId)).ExecuteDelete();
            _context.Groups.Where(g => groupIds.Contains(g.GroupId) && !g.OverviewRules.Any()).ExecuteDelete();
            // Auto-fills that take values from these sections.
            _context.AutoFills.Where(a => sectionIds.Contains((int)a.FromSectionId)).ExecuteDelete();
            // Question and heading ids are read before _DeleteCells removes the rows naming them
            // and then the questions and headings.
            _DeleteCells(_context.Questions.Where(q => sectionIds.Contains((int)q.SectionId)).Select(q => q.QuestionId).ToList(),
                _context.Headings.Where(h => sectionIds.Contains((int)h.SectionId)).Select(h => h.HeadingId).ToList());
            // Later sections linked to a deleted one lose the link, as parts do in DeletePart.
            _context.Sections.Where(s => sectionIds.Contains((int)s.PreviousSectionId)).ExecuteUpdate(u => u.SetProperty(s => s.PreviousSectionId, (int?)null));
            // Sections go last, after every row that references them.
            _context.Sections.Where(s => sectionIds.Contains(s.SectionId)).ExecuteDelete();
        }

        /// <summary>
        /// Deletes questions and headings with the rows that name them: rule items, disabled cells,
        /// year-to-year maps and auto-fills. Answers, notes and validation warnings go by cascade.
        /// </summary>
        private void _DeleteCells(List<int> questionIds, List<int> headingIds)
        {
            // Rows naming a question or heading are deleted before the questions and headings
            // themselves.
            _context.GroupItems2s.Where(i => questionIds.Contains((int)i.QuestionId) || headingIds.Contains((int)i.HeadingId)).ExecuteDelete();
            _context.DisabledCells.Where(d => questionIds.Contains(d.QuestionId) || headingIds.Contains(d.HeadingId)).ExecuteDelete();
            // A year-to-year map goes when either side, this year or last, names a deleted
            // question or heading.
            _context.CoposYtyMaps.Where(m => questionIds.Contains((int)m.ThisQuestionId) || questionIds.Contains(m.LastQuestionId)
                || headingIds.Contains((int)m.ThisHeadingId) || headingIds.Contains(m.LastHeadingId)).ExecuteDelete();
            _context.AutoFills.Where(a => questionIds.Contains((int)a.FromQuestionId) || headingIds.Contains((int)a.FromHeadingId)).ExecuteDelete();
            _context.Questions.Where(q => questionIds.Contains(q.QuestionId)).ExecuteDelete();
            _context.Headings.Where(h => headingIds.Contains(h.HeadingId)).ExecuteDelete();
        }

        /// <summary>
        /// The report's sections in part and section order, for the pages' section lists, and the
        /// ids of those the sectionId filter keeps.
        /// </summary>
        private (List<SectionDTO> Sections, List<int> SelectedSectionIds) _GetSections(int reportId, int? sectionId)
        {
            var sections = _context.Sections.Where(s => s.Part!.ReportId == reportId)
                .OrderBy(s => s.Part!.LinkOrder).ThenBy(s => s.PartId).ThenBy(s => s.Sorder).ThenBy(s => s.SectionId).ToList();
            // The first list always holds every section; with sectionId 8 the second is [8], and
            // with null it holds every section id.
            return (sections.Select(_ToSectionDTO).ToList(), sections.Where(s => sectionId == null || s.SectionId == sectionId).Select(s => s.SectionId).ToList());
        }

        private Dictionary<int, Group> _GetGroups(List<int?> groupIds)
        {
            // Operators, and items with their question and heading, are loaded so the views can
            // show their texts.
            return _context.Groups.Where(g => groupIds.Contains(g.GroupId))
                .Include(g => g.ArithmeticOperatorNavigation)
                .Include(g => g.GroupItems2s).ThenInclude(i => i.Question)
                .Include(g => g.GroupItems2s).ThenInclude(i => i.Heading)
                .ToDictionary(g => g.GroupId);
        }

        private static List<GroupItemViewModel> _GetGroupItems(Dictionary<int, Group> groups, int? groupId)
        {
            // A null or unknown group gives an empty item list.
            if (groupId == null || !groups.TryGetValue(groupId.Value, out Group? group)) return new List<GroupItemViewModel>();
            return group.GroupItems2s.OrderBy(i => i.Id)
                .Select(i => new GroupItemViewModel { QuestionText = i.Question?.Qtext ?? "", HeadingText = i.Heading?.Htext ?? "" }).ToList();
        }

        private static string _GetGroupOperator(Dictionary<int, Group> groups, int? groupId)
        {
            // Empty when the group is null, unknown or has no operator.
            return groupId != null && groups.TryGetValue(groupId.Value, out Group? group) ? group.ArithmeticOperatorNavigation?.Operator ?? "" : "";
        }

        public AutoCompleteManagementViewModel GetAutoCompleteManagementViewModel(int reportId, int? sectionId, Guid userLoginGuid)
        {
            // Only a known login is required here, not content-change permission; the user isn't
            // used further.
            _GetLoggedInUser(userLoginGuid);
            var (sections, sectionIds) = _GetSections(reportId, sectionId);
            // After ToList the rules sort in memory by their section's place in the _GetSections
            // order, then by Corder.
            var autoCompletes = _context.AutoCompletes.Include(a => a.Section).Where(a => sectionIds.Contains((int)a.SectionId)).ToList()
                .OrderBy(a => sectionIds.IndexOf((int)a.SectionId!)).ThenBy(a => a.Corder).ToList();
            // Left and right groups of all rules are fetched in one query.
            var groups = _GetGroups(autoCompletes.Select(a => a.LeftGroup).Concat(autoCompletes.Select(a => a.RightGroup)).ToList());
            return new AutoCompleteManagementViewModel
            {
                Sections = sections,
                AutoCompleteRules = autoCompletes.Select(a => new AutoCompleteRuleViewModel
                {
                    AutoCompleteId = a.AutoCompleteId,
                    SectionName = a.Section?.Sname ?? a.Section?.LinkName ?? "",
                    LeftGroupItems = _GetGroupItems(groups, a.LeftGroup),
                    RightGroupItems = _GetGroupItems(groups, a.RightGroup),
                    RightGroupOperator = _GetGroupOperator(groups, a.RightGroup)
                }).ToList()
            };
        }

        public ValidationRuleManagementViewModel GetValidationRuleManagementViewModel(int reportId, int? sectionId, Guid userLoginGuid)
        {
            _GetLoggedInUser(userLoginGuid);
            var (sections, sectionIds) = _GetSections(reportId, sectionId);
            // Sorted like the auto-completes: by section place, then by id.
            var validators = _context.Validators.Include(v => v.OperatorNavigation).Where(v => sectionIds.Contains((int)v.SectionId)).ToList()
                .OrderBy(v => sectionIds.IndexOf((int)v.SectionId!)).ThenBy(v => v.ValidatorId).ToList();
            var groups = _GetGroups(validators.Select(v => v.LeftGroup).Concat(validators.Select(v => v.RightGroup)).ToList());
            return new ValidationRuleManagementViewModel
            {
                Sections = sections,
                ValidationRules = validators.Select(v => new ValidationRuleViewModel
                {
                    ValidationRuleId = v.ValidatorId,
                    ErrorMessage = v.ErrorMessage ?? "",
                    Severity = v.Severity == null ? "" : ((ValidationErrorSeverityLevel)v.Severity).ToString(),
                    LeftGroupItems = _GetGroupItems(groups, v.LeftGroup),
                    LeftGroupOperator = _GetGroupOperator(groups, v.LeftGroup),
                    RightGroupItems = _GetGroupItems(groups, v.RightGroup),
                    RightGroupOperator = _GetGroupOperator(groups, v.RightGroup),
                    Operator = v.OperatorNavigation?.Type ?? ""
                }).ToList()
            };
        }

        public ValidationWarningManagementViewModel GetValidationWarningManagementViewModel(int reportId, int? sectionId, Guid userLoginGuid)
        {
            _GetLoggedInUser(userLoginGuid);
            var (sections, sectionIds) = _GetSections(reportId, sectionId);
            // A warning compares the answer with its values, so its operator ids name comparisons.
            var comparisons = _context.OperatorTypes.ToDictionary(o => o.OperatorTypeId, o => o.Type);
            // Question, heading and logical operator are included for their texts and for sorting
            // by question and heading order.
            var warnings = _context.ValidationWarnings.Include(w => w.Question).Include(w => w.Heading).Include(w => w.LogicalOperatorNavigation)
                .Where(w => sectionIds.Contains((int)w.Question.SectionId)).ToList()
                .OrderBy(w => sectionIds.IndexOf((int)w.Question.SectionId!)).ThenBy(w => w.Question.Qorder).ThenBy(w => w.Heading.Horder).ThenBy(w => w.Id).ToList();
            // An operator id missing from OperatorTypes shows as empty.
            return new ValidationWarningManagementViewModel
            {
                Sections = sections,
                ValidationWarnings = warnings.Select(w => new ValidationWarningViewModel
                {
                    ValidationWarningId = w.Id,
                    QuestionText = w.Question.Qtext ?? "",
                    HeadingText = w.Heading.Htext ?? "",
                    ComparisonOperator1 = w.Operator1 == null ? "" : comparisons.GetValueOrDefault(w.Operator1.Value, ""),
                    Value1 = w.Value1?.ToString(CultureInfo.InvariantCulture) ?? "",
                    LogicalOperator = w.LogicalOperatorNavigation?.Operator ?? "",
                    ComparisonOperator2 = w.Operator2 == null ? "" : comparisons.GetValueOrDefault(w.Operator2.Value, ""),
                    Value2 = w.Value2?.ToString(CultureInfo.InvariantCulture) ?? ""
                }).ToList()
            };
        }

        /// <summary>
        /// The maps of the selected sections' questions. The allowed variance of a mapped question is
        /// the validation warning on its cell under the section's year-to-year variance heading
        /// (Value1 the lower, Value2 the upper bound); that heading being required means an answer
        /// outside it needs a note.
        /// </summary>
        public YearToYearManagementViewModel GetYearToYearManagementViewModel(int reportId, int? sectionId, Guid userLoginGuid)
        {
            _GetLoggedInUser(userLoginGuid);
            var (sections, sectionIds) = _GetSections(reportId, sectionId);
            // Maps are chosen by their this-year question lying in the selected sections, and
            // listed by id.
            var thisQuestionIds = _context.Questions.Where(q => sectionIds.Contains((int)q.SectionId)).Select(q => q.QuestionId).ToList();
            var maps = _context.CoposYtyMaps.Where(m => thisQuestionIds.Contains((int)m.ThisQuestionId)).OrderBy(m => m.Id).ToList();
            var questionIds = maps.Select(m => m.LastQuestionId).Concat(maps.Select(m => (int)m.ThisQuestionId!)).ToList();
            // A null this-year heading id becomes 0, which matches no heading, so its text shows
            // empty.
            var headingIds = maps.Select(m => m.LastHeadingId).Concat(maps.Select(m => m.ThisHeadingId ?? 0)).ToList();
            // Questions and headings of both years are fetched in one query each and looked up by
            // id.
            var questions = _context.Questions.Where(q => questionIds.Contains(q.QuestionId)).ToDictionary(q => q.QuestionId);
            var headings = _context.Headings.Where(h => headingIds.Contains(h.HeadingId)).ToDictionary(h => h.HeadingId);
            // Year-to-year variance headings of the selected sections; a heading's Required flag
            // drives RequiresNote.
            var varianceHeadings = _context.Headings.Where(h => sectionIds.Contains((int)h.SectionId) && h.HeadingTypeId == (int)HeadingTypeEnum.YearToYearVariance).ToList();
            var varianceHeadingIds = varianceHeadings.Select(h => h.HeadingId).ToList();
            var varianceWarnings = _context.ValidationWarnings.Where(w => varianceHeadingIds.Contains(w.HeadingId)).ToList();

            return new YearToYearManagementViewModel
            {
                Sections = sections,
                YearToYearMaps = maps.Select(m =>
                {
                    // The indexer can't miss: maps were chosen by this question's id, so it is in
                    // the dictionary.
                    Question thisQuestion = questions[(int)m.ThisQuestionId!];
                    // Takes the first variance heading of the question's section; with none, no
                    // warning matches, so the bounds show empty and RequiresNote is false.
                    Heading? varianceHeading = varianceHeadings.FirstOrDefault(h => h.SectionId == thisQuestion.SectionId);
                    ValidationWarning? variance = varianceWarnings.FirstOrDefault(w => w.HeadingId == varianceHeading?.HeadingId && w.QuestionId == thisQuestion.QuestionId);
                    return new YearToYearMapViewModel
                    {
                        ThisQuestionText = thisQuestion.Qtext ?? "",
                        LastQuestionText = questions.GetValueOrDefault(m.LastQuestionId)?.Qtext ?? "",
                        ThisHeadingText = headings.GetValueOrDefault(m.ThisHeadingId ?? 0)?.Htext ?? "",
                        LastHeadingText = headings.GetValueOrDefault(m.LastHeadingId)?.Htext ?? "",
                        ThisReportId = m.ThisReportId?.ToString() ?? "",
                        LastReportId = m.LastReportId?.ToString() ?? "",
                        LowerVariance = variance?.Value1?.ToString(CultureInfo.InvariantCulture) ?? "",
                        UpperVariance = variance?.Value2?.ToString(CultureInfo.InvariantCulture) ?? "",
                        RequiresNote = varianceHeading?.Required == true
                    };
                }).ToList()
            };
        }
    }
}

/*
 * Copies the previous report's agency questionnaire into a report that has none yet, for a system
 * administrator only. It loads the previous report's sections in order, then their questions,
 * items and follow-up questions, all into memory. Inside one transaction it inserts each section
 * and saves it to get its new Id, then inserts that section's questions the same way. Each
 * question's items and follow-ups are then added under the new question's Id. Questions and items
 * keep the Id they were copied from, but no answers are copied here.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.Interface;

namespace COPOSWeb.Repository.Service.AgencyQuestionnaireInitializationService
{
    /// <summary>
    /// A new report's agency questionnaire starts as a copy of the previous report's: its sections,
    /// questions, items and follow-up questions, each question and item linked to the one it was
    /// copied from, so that answers marked UsePreviousYearValue carry over.
    /// </summary>
    public class AgencyQuestionnaireInitializationService : IAgencyQuestionnaireInitializationService
    {
        /// <summary>
        /// Every query and write goes through this context, and the transaction opened on its
        /// database covers each SaveChanges in the copy.
        /// </summary>
        private readonly COPOSWebContext _context;

        public AgencyQuestionnaireInitializationService(COPOSWebContext context)
        {
            _context = context;
        }

        /// <summary>
        /// False, and nothing copied, when the report already has questionnaire sections or its
        /// previous report has none.
        /// </summary>
        public bool InsertAgencyQuestionnaireQuestions(int reportId, Guid userLoginGuid)
        {
            // A login Guid matching no user gives null, and null != true holds, so an unknown user
            // and a non-administrator both throw.
            if (new User(_context).GetUserFromLoginGuid(userLoginGuid)?.IsUserType(UserTypeEnum.SystemAdministrator) != true)
                throw new Exception("Invalid Permissions");
            // Single throws when no report has the Id.
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            // This is checked before anything is loaded, so a second call for the same report
            // returns false instead of adding a second set of sections.
            if (report.PreviousReportId == null || _context.AgencyQuestionnaireSections.Any(s => s.ReportId == reportId)) return false;
            var sections = _context.AgencyQuestionnaireSections.Where(s => s.ReportId == report.PreviousReportId).OrderBy(s => s.Order).ToList();
            if (sections.Count == 0) return false;

            // All rows are read up front, so the loops below filter lists in memory instead of
            // querying once per section or question.
            var sectionIds = sections.Select(s => s.Id).ToList();
            var questions = _context.AgencyQuestionnaireQuestions.Where(q => sectionIds.Contains(q.AgencyQuestionnaireSectionId)).OrderBy(q => q.Order).ToList();
            var questionIds = questions.Select(q => q.Id).ToList();
            var items = _context.AgencyQuestionnaireItems.Where(i => questionIds.Contains(i.AgencyQuestionnaireQuestionId)).ToList();
            var followUps = _context.AgencyQuestionnaireFollowUpQuestions.Where(f => questionIds.Contains(f.AgencyQuestionnaireQuestionId)).ToList();

            // Disposing the transaction without reaching Commit rolls it back, so an exception
            // part way through leaves no partial questionnaire.
            using var transaction = _context.Database.BeginTransaction();
            foreach (var section in sections)
            {
                var newSection = new AgencyQuestionnaireSection
                {
                    ReportId = reportId, Name = section.Name, ForSubContractors = section.ForSubContractors, ForDiscretionary = section.ForDiscretionary,
                    HelpPageUrl = section.HelpPageUrl, Order = section.Order, CanSendBackSingleSection = section.CanSendBackSingleSection
                };
                _context.AgencyQuestionnaireSections.Add(newSection);
                // Saving here generates newSection.Id, which the questions below need as their
                // foreign key.
                _context.SaveChanges();
                foreach (var question in questions.Where(q => q.AgencyQuestionnaireSectionId == section.Id))
                {
                    var newQuestion = new AgencyQuestionnaireQuestion
                    {
                        AgencyQuestionnaireSectionId = newSection.Id, QuestionText = question.QuestionText, AgencyQuestionnaireQuestionType = question.AgencyQuestionnaireQuestionType,
                        MaxLength = question.MaxLength, Required = question.Required, AgencyQuestionnaireImportedAnswerType = question.AgencyQuestionnaireImportedAnswerType,
                        Columns = question.Columns, ListUnmetStandards = question.ListUnmetStandards, HasComments = question.HasComments, CommentsRequiredIfNo = question.CommentsRequiredIfNo,
                        CommentsRequiredIfYes = question.CommentsRequiredIfYes, CommentsRequiredIfNa = question.CommentsRequiredIfNa, CommentsPrompt = question.CommentsPrompt,
                        CommentsMaxLength = question.CommentsMaxLength, Order = question.Order, UsePreviousYearValue = question.UsePreviousYearValue,
                        PreviousAgencyQuestionnaireQuestionId = question.Id, FollowUpQuestionsHtml = question.FollowUpQuestionsHtml, HelpText = question.HelpText,
                        MoreInformation = question.MoreInformation
                    };
                    _context.AgencyQuestionnaireQuestions.Add(newQuestion);
                    // As with the section, the save gives newQuestion.Id before items and
                    // follow-ups point at it.
                    _context.SaveChanges();
                    // Items keep their text and Order, and PreviousAgencyQuestionnaireItemId links
                    // each one back so that a prior item answer can be matched to its successor
                    // item.
                    _context.AgencyQuestionnaireItems.AddRange(items.Where(i => i.AgencyQuestionnaireQuestionId == question.Id).Select(i => new AgencyQuestionnaireItem
                    {
                        AgencyQuestionnaireQuestionId = newQuestion.Id, PreviousAgencyQuestionnaireItemId = i.Id, ItemText = i.ItemText, Order = i.Order
                    }));
                    // Follow-ups get no link to the row they came from; only their type, required
                    // and validation rules, length and order are carried over.
                    _context.AgencyQuestionnaireFollowUpQuestions.AddRange(followUps.Where(f => f.AgencyQuestionnaireQuestionId == question.Id).Select(f => new AgencyQuestionnaireFollowUpQuestion
                    {
                        AgencyQuestionnaireQuestionId = newQuestion.Id, Order = f.Order, AgencyQuestionnaireQuestionType = f.AgencyQuestionnaireQuestionType,
                        AgencyQuestionnaireRequiredType = f.AgencyQuestionnaireRequiredType, AgencyQuestionnaireValidationType = f.AgencyQuestionnaireValidationType, MaxLength = f.MaxLength
                    }));
                }
            }
            // The last question's items and follow-ups were added after the final save in the
            // loop, so they are stored only by this call.
            _context.SaveChanges();
            transaction.Commit();
            return true;
        }
    }
}

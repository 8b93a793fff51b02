/*
 * Serves one report's agency questionnaire: reading a section with its answers, saving answers,
 * documents, fuel prices and discretionary request answers, submission, and an administrator's
 * review. The latest status row per agency and report holds the workflow state, and section status
 * rows hold each section's completeness and review comments. Each agency write first passes
 * _StartEdit, which rejects read-only questionnaires and clears the section's Complete flag.
 * SaveAgencyQuestionnaireSection then rebuilds the section view model and validates it to set
 * Complete again. Submission needs every visible section complete, and an administrator may
 * comment on, send back or accept only a submitted questionnaire. A spreadsheet of the report's
 * fuel prices can be downloaded or emailed.
 */
using COPOSWeb.Enums;
using COPOSWeb.ExtensionMethods;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.Service.EmailService;
using COPOSWeb.Repository.ViewModel.AgencyQuestionnaire;
using Microsoft.EntityFrameworkCore;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace COPOSWeb.Repository.Service.AgencyQuestionnaireService
{
    /// <summary>
    /// The agency questionnaire of a report: sections of questions that an agency answers and saves,
    /// then submits; an administrator comments on sections, sends the questionnaire (or one section)
    /// back, or accepts it.
    /// </summary>
    public class AgencyQuestionnaireService : IAgencyQuestionnaireService, IDisposable
    {
        /// <summary>
        /// The service disposes this context in Dispose, so the context's lifetime ends with the
        /// service's.
        /// </summary>
        private readonly COPOSWebContext _context;
        /// <summary>
        /// Used after a status change has been saved, to mark the opposite kind of questionnaire
        /// alert as worked.
        /// </summary>
        private readonly IAlertService _alertService;
        /// <summary>
        /// Used only to send the fuel prices spreadsheet to the requesting administrator.
        /// </summary>
        private readonly IEmailService _emailService;
        /// <summary>
        /// Read only for the DirectoryRoot setting, where the fuel prices spreadsheet is written.
        /// </summary>
        private readonly IConfiguration _configuration;

        public AgencyQuestionnaireService(COPOSWebContext context, IAlertService alertService, IEmailService emailService, IConfiguration configuration)
        {
            _context = context;
            _alertService = alertService;
            _emailService = emailService;
            _configuration = configuration;
        }

        public void Dispose()
        {
            _context.Dispose();
        }

        #region users, permissions and statuses

        /// <summary>
        /// Gates the fuel prices report, sending back, accepting and commenting, and also opens
        /// other agencies' questionnaires for viewing.
        /// </summary>
        private static bool _IsSystemAdmin(User user) => user.IsUserType(UserTypeEnum.SystemAdministrator);

        private static void _RequireSystemAdmin(User user)
        {
            if (!_IsSystemAdmin(user)) throw new Exception("Invalid Permissions");
        }

        /// <summary>
        /// A null agency is the user's own; only a system administrator opens another agency's.
        /// </summary>
        private static int _GetPermittedAgencyId(int? agencyId, User user)
        {
            // For example, a user of agency 5 passing null or 5 gets 5. Passing 7 throws unless
            // the user is a system administrator.
            int id = agencyId ?? user.AgencyId;
            if (id != user.AgencyId && !_IsSystemAdmin(user)) throw new Exception("Invalid Permissions");
            return id;
        }

        /// <summary>
        /// A report with a null WorkTypeId counts as CSBG, and so does an unknown report, because
        /// FirstOrDefault then yields null.
        /// </summary>
        private int _GetWorkTypeId(int reportId) => _context.Reports.Where(r => r.ReportId == reportId).Select(r => r.WorkTypeId).FirstOrDefault() ?? (int)WorkTypeEnum.CSBG;

        /// <summary>
        /// A questionnaire not yet started is in progress; whether the agency has subcontractors of the
        /// work type is recorded when it starts.
        /// </summary>
        private AgencyQuestionnaireStatus _GetStatusOrNew(int agencyId, int reportId, int workTypeId) =>
            _context.AgencyQuestionnaireStatuses.Where(s => s.AgencyId == agencyId && s.ReportId == reportId).OrderByDescending(s => s.Id).FirstOrDefault()
            ?? new AgencyQuestionnaireStatus
            {
                AgencyId = agencyId,
                ReportId = reportId,
                Status = (int)AgencyQuestionnaireStatusEnum.InProgress,
                HasSubcontractors = _context.AgencySubContractors.Any(s => s.AgencyId == agencyId && !s.Disposed && (s.WorkTypeId == workTypeId || (s.WorkTypeId == null && workTypeId == (int)WorkTypeEnum.CSBG))),
            };

        /// <summary>
        /// The latest row by Id is the current status. This throws unless that row is Submitted, so
        /// it also throws when no row exists, which keeps review actions to questionnaires awaiting
        /// review.
        /// </summary>
        private AgencyQuestionnaireStatus _GetSubmittedStatus(int agencyId, int reportId)
        {
            // Status rows are never updated into new rows here, but several may exist; ordering by
            // Id descending makes the newest one count.
            var status = _context.AgencyQuestionnaireStatuses.Where(s => s.AgencyId == agencyId && s.ReportId == reportId).OrderByDescending(s => s.Id).FirstOrDefault();
            if (status?.Status != (int)AgencyQuestionnaireStatusEnum.Submitted) throw new Exception("The Agency Questionnaire is not awaiting review");
            return status;
        }

        /// <summary>
        /// With insertIfNotFound false this can return null, and callers treat null as not complete
        /// with no comments.
        /// </summary>
        private AgencyQuestionnaireSectionStatus _GetSectionStatus(int agencyId, int sectionId, bool insertIfNotFound)
        {
            var sectionStatus = _context.AgencyQuestionnaireSectionStatuses.Where(s => s.AgencyId == agencyId && s.AgencyQuestionnaireSectionId == sectionId).OrderByDescending(s => s.Id).FirstOrDefault();
            // The new row is only added to the context; it is stored by the caller's next
            // SaveChanges.
            if (sectionStatus == null && insertIfNotFound)
            {
                sectionStatus = new AgencyQuestionnaireSectionStatus { AgencyId = agencyId, AgencyQuestionnaireSectionId = sectionId };
                _context.AgencyQuestionnaireSectionStatuses.Add(sectionStatus);
            }
            return sectionStatus;
        }

        /// <summary>
        /// Only the agency's own users answer, while the questionnaire is neither submitted nor
        /// accepted; when one section was sent back, only that section.
        /// </summary>
        private static bool _IsReadonly(User user, int agencyId, AgencyQuestionnaireStatus status, int sectionId) =>
            user.AgencyId != agencyId || user.IsUserType(UserTypeEnum.AggregateReadonly)
            || status.Status == (int)AgencyQuestionnaireStatusEnum.Submitted || status.Status == (int)AgencyQuestionnaireStatusEnum.Accepted
            || (status.Status == (int)AgencyQuestionnaireStatusEnum.SentBack && status.SingleSectionSendBackId != null && status.SingleSectionSendBackId != sectionId);

        /// <summary>
        /// Every write goes to the user's own agency's questionnaire; the section must be saved again
        /// after it.
        /// </summary>
        private (AgencyQuestionnaireSection Section, AgencyQuestionnaireSectionStatus SectionStatus) _StartEdit(int sectionId, int? workTypeId, User user)
        {
            // Single throws for an unknown section before any permission check.
            var section = _context.AgencyQuestionnaireSections.Single(s => s.Id == sectionId);
            // The status is always looked up for the user's own agency, so an administrator
            // viewing another agency can still only write to their own agency's questionnaire.
            var status = _GetStatusOrNew(user.AgencyId, section.ReportId, workTypeId ?? _GetWorkTypeId(section.ReportId));
            // This throws before anything is added, so a rejected edit leaves the context
            // unchanged.
            if (_IsReadonly(user, user.AgencyId, status, sectionId)) throw new Exception("The Agency Questionnaire is read-only");
            // An Id of 0 marks a status built by _GetStatusOrNew and not yet stored. Adding it
            // here records the start as InProgress, with HasSubcontractors fixed at that moment.
            if (status.Id == 0) _context.AgencyQuestionnaireStatuses.Add(status);
            var sectionStatus = _GetSectionStatus(user.AgencyId, sectionId, true);
            // Every agency write clears Complete, so the section must pass _Validate again through
            // SaveAgencyQuestionnaireSection before the questionnaire can be submitted. Nothing is
            // saved here; the caller's SaveChanges stores both rows with its own change.
            sectionStatus.Complete = false;
            return (section, sectionStatus);
        }

        /// <summary>
        /// A request counts when it belongs to the agency and report, is not disposed, and is
        /// either processed or marked for the questionnaire only.
        /// </summary>
        private IQueryable<DiscretionaryRequest> _GetDiscretionaryRequests(int reportId, int agencyId) => _context.DiscretionaryRequests
            .Where(r => r.AgencyId == agencyId && r.ReportId == reportId && !r.Disposed && (r.Status == (int)DiscretionaryRequestStatus.Processed || r.ForQuestionnaireOnly == true));

        /// <summary>
        /// The report's sections in order; the subcontractor sections only for an agency with
        /// subcontractors, the discretionary ones only for an agency with discretionary requests.
        /// </summary>
        private List<AgencyQuestionnaireSection> _GetSections(int reportId, int agencyId, AgencyQuestionnaireStatus status)
        {
            // The discretionary check is one query, made once per call rather than per section.
            bool hasDiscretionary = _GetDiscretionaryRequests(reportId, agencyId).Any();
            // Sections are ordered in the database and filtered in memory. The filter uses the
            // HasSubcontractors value saved when the questionnaire started, and null counts as
            // having none.
            return _context.AgencyQuestionnaireSections.Where(s => s.ReportId == reportId).OrderBy(s => s.Order).ToList()
                .Where(s => (!s.ForSubContractors || status.HasSubcontractors == true) && (!s.ForDiscretionary || hasDiscretionary)).ToList();
        }

        private AgencyQuestionnaireStatusViewModel _GetStatusViewModel(User user, int agencyId, int reportId, AgencyQuestionnaireStatus status)
        {
            var sections = _GetSections(reportId, agencyId, status);
            var sectionIds = sections.Select(s => s.Id).ToList();
            // Only completeness rows for this agency's visible sections count, so hidden
            // subcontractor or discretionary sections never block submission.
            var complete = _context.AgencyQuestionnaireSectionStatuses.Where(s => s.AgencyId == agencyId && s.Complete && sectionIds.Contains(s.AgencyQuestionnaireSectionId)).Select(s => s.AgencyQuestionnaireSectionId).ToList();
            var model = new AgencyQuestionnaireStatusViewModel
            {
                Sections = sections.Select(s => new AgencyQuestionnaireSectionStatusViewModel { SectionId = s.Id, SectionName = s.Name, Complete = complete.Contains(s.Id) }).ToList(),
            };
            var incomplete = model.Sections.Where(s => !s.Complete).Select(s => s.SectionName).ToList();
            // The reasons are checked in order and the first one wins. For example, a submitted
            // questionnaire reports that it is awaiting review even if some sections are
            // incomplete.
            if (model.Sections.Count == 0)
                model.SubmissionUnavailableReason = "This report has no Agency Questionnaire.";
            else if (status.Status == (int)AgencyQuestionnaireStatusEnum.Submitted)
                model.SubmissionUnavailableReason = "The Agency Questionnaire has been submitted and is awaiting review.";
            else if (status.Status == (int)AgencyQuestionnaireStatusEnum.Accepted)
                model.SubmissionUnavailableReason = "The Agency Questionnaire has been accepted.";
            else if (user.AgencyId != agencyId || user.IsUserType(UserTypeEnum.AggregateReadonly))
                model.SubmissionUnavailableReason = "Only the agency's own users can submit its Agency Questionnaire.";
            else if (incomplete.Count > 0)
                model.SubmissionUnavailableReason = "The following sections are incomplete: " + string.Join(", ", incomplete) + ".";
            // Submission is available exactly when no reason was set, which
            // SubmitAgencyQuestionnaire relies on before changing the status.
            model.SubmissionAvailable = model.SubmissionUnavailableReason == null;
            return model;
        }

        private void _AddAlert(AgencyQuestionnaireStatus status, int workTypeId, AlertType alertType, bool isProgramSpecialistAlert, string alertText, string description)
        {
            // Single throws if the agency or report row is missing, and then no alert is added.
            var agencyName = _context.Agencies.Where(a => a.AgencyId == status.AgencyId).Select(a => a.AgencyName).Single();
            var reportName = _context.Reports.Where(r => r.ReportId == status.ReportId).Select(r => r.Name).Single();
            // The description is a format string in which {0} becomes the agency name and {1} the
            // report name. The alert is stored by the caller's SaveChanges together with the
            // status change.
            _context.Alerts.Add(new Alert
            {
                AgencyId = status.AgencyId,
                AlertType = (int)alertType,
                AlertText = alertText,
                Description = string.Format(description, agencyName, reportName),
                CreatedDate = DateTime.Now,
                Worked = false,
                Hidden = false,
                IsProgramSpecialistAlert = isProgramSpecialistAlert,
                ReportId = status.ReportId,
                WorkTypeId = workTypeId,
            });
        }

        /// <summary>
        /// A null Id returns null without a query, and an unknown Id also gives null. The full name
        /// is built in memory after the row is loaded.
        /// </summary>
        private string _GetUserName(int? userId) => userId == null ? null : _context.Users.Where(u => u.UserId == userId).ToList().Select(u => u.GetFullName()).FirstOrDefault();

        #endregion

        #region sections and questions

        public AgencyQuestionnaireSectionViewModel GetAgencyQuestionnaireSectionViewModel(GetAgencyQuestionnaireSectionViewModelDTO getAgencyQuestionnaireSectionViewModel, User user)
        {
            var dto = getAgencyQuestionnaireSectionViewModel;
            // The agency comes from the permission check, so a null AgencyId shows the user's own
            // agency and any other agency needs a system administrator.
            return _GetSectionViewModel(dto.SectionId, _GetPermittedAgencyId(dto.AgencyId, user), user, dto.ForRenderingReport);
        }

        private AgencyQuestionnaireSectionViewModel _GetSectionViewModel(int sectionId, int agencyId, User user, bool forRenderingReport = false)
        {
            var section = _context.AgencyQuestionnaireSections.Single(s => s.Id == sectionId);
            var report = _context.Reports.Single(r => r.ReportId == section.ReportId);
            int workTypeId = report.WorkTypeId ?? (int)WorkTypeEnum.CSBG;
            var agency = _context.Agencies.Single(a => a.AgencyId == agencyId);
            // For viewing, this may be a new unsaved status, which is never added to the context
            // here.
            var status = _GetStatusOrNew(agencyId, report.ReportId, workTypeId);
            // Rendering for a report forces read-only, which also stops previous-year answers from
            // being copied in _GetQuestionViewModels.
            bool isReadonly = forRenderingReport || _IsReadonly(user, agencyId, status, sectionId);
            var statusModel = _GetStatusViewModel(user, agencyId, report.ReportId, status);
            // The index is -1 when this section is hidden for the agency; next is then null, so
            // the section is shown as the last one with a Save label.
            int index = statusModel.Sections.FindIndex(s => s.SectionId == sectionId);
            var next = index >= 0 && index + 1 < statusModel.Sections.Count ? statusModel.Sections[index + 1] : null;
            // Review buttons appear only for a system administrator while the latest status is
            // Submitted, matching the check in _GetSubmittedStatus.
            bool canReview = _IsSystemAdmin(user) && status.Status == (int)AgencyQuestionnaireStatusEnum.Submitted;
            // Passing false means viewing never creates a section status row.
            var sectionStatus = _GetSectionStatus(agencyId, sectionId, false);
            var model = new AgencyQuestionnaireSectionViewModel
            {
                Id = section.Id,
                Name = section.Name,
                ForSubContractors = section.ForSubContractors,
                ForDiscretionary = section.ForDiscretionary,
                ReportId = report.ReportId,
                ReportName = report.Name,
                AgencyName = agency.AgencyName,
                Readonly = isReadonly,
                NextSectionId = next?.SectionId,
                NextSectionName = next?.SectionName,
                IsLastSection = next == null,
                SaveLabelText = next == null ? "Save" : "Save and Continue",
                Complete = sectionStatus?.Complete == true,
                MelbenexComments = sectionStatus?.MelbenexComments,
                LoggedInUserIsSystemAdmin = _IsSystemAdmin(user),
                SendBackAvailable = canReview,
                AcceptAvailable = canReview,
                Accepted = status.Status == (int)AgencyQuestionnaireStatusEnum.Accepted,
                CanSendBackSingleSection = section.CanSendBackSingleSection == true,
                HelpPageUrl = section.HelpPageUrl,
                AgencyQuestionnaireStatus = statusModel,
                Questions = _GetQuestionViewModels(section, agency, workTypeId, status, isReadonly),
                DiscretionaryRequests = new List<AgencyQuestionnaireDiscretionaryRequestViewModel>(),
            };
            // Only a discretionary section gets requests and closing comments. Other sections keep
            // the empty list, so _Validate checks no requests for them.
            if (section.ForDiscretionary)
            {
                model.DiscretionaryRequests = _GetDiscretionaryRequests(report.ReportId, agencyId).OrderBy(r => r.Id).Select(r => new AgencyQuestionnaireDiscretionaryRequestViewModel
                {
                    Id = r.Id,
                    Name = r.Name,
                    ProcessedAmount = r.ProcessedAmount ?? 0,
                    FullAmountExpended = r.FullAmountExpended,
                    NotExpendedExplanation = r.NotExpendedExplanation,
                    Goal1 = r.Goal1,
                    Goal2 = r.Goal2,
                    Goal3 = r.Goal3,
                    Goal1MetAnswer = r.Goal1MetAnswer,
                    Goal2MetAnswer = r.Goal2MetAnswer,
                    Goal3MetAnswer = r.Goal3MetAnswer,
                    GoalComments = r.GoalComments,
                    IsPilotProject = r.IsPilotProject,
                    PilotProjectExplanation = r.PilotProjectExplanation,
                }).ToList();
                // This is null when the agency has not saved closing comments for the report.
                model.DiscretionaryClosingComments = _context.AgencyQuestionnaireClosingComments.Where(c => c.AgencyId == agencyId && c.ReportId == report.ReportId).Select(c => c.Answer).FirstOrDefault();
            }
            return model;
        }

        /// <summary>
        /// IsFutureDate compares the date part with today. A null date makes the lifted comparison
        /// false, and a null answer gives a null view model.
        /// </summary>
        private static AgencyQuestionnaireAnswerViewModel _ToViewModel(IAgencyQuestionnaireAnswer answer) => answer == null ? null : new AgencyQuestionnaireAnswerViewModel
        {
            AnswerStr = answer.AnswerStr,
            AnswerDate = answer.AnswerDate,
            IsFutureDate = answer.AnswerDate?.Date > DateTime.Today,
            AnswerInt = answer.AnswerInt,
            AnswerBool = answer.AnswerBool,
            AnswerYesNoNotApplicable = answer.AnswerYesNoNotApplicable,
        };

        /// <summary>
        /// All five fields are overwritten together, so a value the caller leaves out becomes null
        /// and one answer row holds only the kind of value just sent.
        /// </summary>
        private static void _SetAnswer(IAgencyQuestionnaireAnswer answer, string answerStr, DateTime? answerDate, int? answerInt, bool? answerBool, int? answerYesNoNotApplicable)
        {
            answer.AnswerStr = answerStr;
            answer.AnswerDate = answerDate;
            answer.AnswerInt = answerInt;
            answer.AnswerBool = answerBool;
            answer.AnswerYesNoNotApplicable = answerYesNoNotApplicable;
        }

        /// <summary>
        /// Whether a single answer holds the field its question type uses.
        /// </summary>
        private static bool _HasAnswer(int questionType, IAgencyQuestionnaireAnswer answer) => answer != null && (AgencyQuestionnaireQuestionType)questionType switch
        {
            AgencyQuestionnaireQuestionType.YesNo or AgencyQuestionnaireQuestionType.YesNoList or AgencyQuestionnaireQuestionType.CheckboxList or AgencyQuestionnaireQuestionType.CheckboxListAllRequired => answer.AnswerBool != null,
            AgencyQuestionnaireQuestionType.YesNoNa or AgencyQuestionnaireQuestionType.YesNoNaList => answer.AnswerYesNoNotApplicable != null,
            AgencyQuestionnaireQuestionType.TextboxInteger => answer.AnswerInt != null,
            AgencyQuestionnaireQuestionType.Date or AgencyQuestionnaireQuestionType.DateList => answer.AnswerDate != null,
            _ => !string.IsNullOrWhiteSpace(answer.AnswerStr),
        };

        /// <summary>
        /// These messages are shown only for required questions. Types not listed, such as YesNo,
        /// get the generic message.
        /// </summary>
        private static string _GetRequiredMessage(AgencyQuestionnaireQuestionType type) => type switch
        {
            AgencyQuestionnaireQuestionType.CheckboxList => "Check at least one item.",
            AgencyQuestionnaireQuestionType.CheckboxListAllRequired => "Every item must be checked.",
            AgencyQuestionnaireQuestionType.YesNoList or AgencyQuestionnaireQuestionType.YesNoNaList or AgencyQuestionnaireQuestionType.DateList => "Every item requires an answer.",
            AgencyQuestionnaireQuestionType.FileMultiple => "At least one document is required.",
            AgencyQuestionnaireQuestionType.FuelPrices => "Enter a unit cost or mark Not Applicable for every fuel type.",
            _ => "An answer is required.",
        };

        /// <summary>
        /// Each question with its answer (imported ones from the agency's records), item answers,
        /// follow-up questions, documents, fuel prices and unmet standards. A question that starts from
        /// last year's answer takes it over while the section is open and unanswered.
        /// </summary>
        private List<AgencyQuestionnaireQuestionViewModel> _GetQuestionViewModels(AgencyQuestionnaireSection section, Agency agency, int workTypeId, AgencyQuestionnaireStatus status, bool isReadonly)
        {
            int agencyId = agency.AgencyId, reportId = section.ReportId;
            var questions = _context.AgencyQuestionnaireQuestions.Where(q => q.AgencyQuestionnaireSectionId == section.Id).OrderBy(q => q.Order).ToList();
            var questionIds = questions.Select(q => q.Id).ToList();
            // Kept as a delegate so the same query can be run again after copying previous-year
            // answers.
            Func<List<AgencyQuestionnaireAnswer>> loadAnswers = () => _context.AgencyQuestionnaireAnswers.Where(a => a.AgencyId == agencyId && a.ReportId == reportId && questionIds.Contains(a.AgencyQuestionnaireQuestionId)).ToList();
            // Besides main answers, these rows include item answers and document links, told apart
            // by AgencyQuestionnaireItemId and OsDocumentId.
            var answers = loadAnswers();
            var items = _context.AgencyQuestionnaireItems.Where(i => questionIds.Contains(i.AgencyQuestionnaireQuestionId)).OrderBy(i => i.Order).ToList();
            // Copying happens only while the section is editable, for questions linked to a
            // previous question, marked UsePreviousYearValue and with no answer row of any kind
            // for this report. Once copied rows exist, later views copy nothing more.
            if (!isReadonly && _CopyPreviousYearAnswers(questions.Where(q => q.UsePreviousYearValue == true && q.PreviousAgencyQuestionnaireQuestionId != null && !answers.Any(a => a.AgencyQuestionnaireQuestionId == q.Id)).ToList(), items, agencyId, reportId))
                answers = loadAnswers();
            var followUps = _context.AgencyQuestionnaireFollowUpQuestions.Where(f => questionIds.Contains(f.AgencyQuestionnaireQuestionId)).OrderBy(f => f.Order).ToList();
            // Follow-up answers are matched by agency and question only; the report is not part of
            // this filter.
            var followUpAnswers = _context.AgencyQuestionnaireFollowUpAnswers.Where(a => a.AgencyId == agencyId && questionIds.Contains(a.AgencyQuestionnaireQuestionId)).ToList();
            // Disposed documents are dropped, so they are neither listed nor counted for a
            // FileMultiple question.
            var documentIds = answers.Where(a => a.OsDocumentId != null).Select(a => a.OsDocumentId.Value).ToList();
            var documents = _context.OsDocuments.Where(d => documentIds.Contains(d.DocumentId) && !d.Disposed).OrderBy(d => d.Filename).ToList();
            // The standards queries run once per section and only when some question lists unmet
            // standards; otherwise both lists are empty.
            var unmetStandards = questions.Any(q => q.ListUnmetStandards == true) ? _GetUnmetStandards(agency) : (new List<UnmetStandardViewModel>(), new List<UnmetStandardViewModel>());

            var result = new List<AgencyQuestionnaireQuestionViewModel>();
            // The previous question decides IsFirstSectionHeader for the one after a
            // SectionHeader.
            AgencyQuestionnaireQuestion previous = null;
            foreach (var question in questions)
            {
                var type = (AgencyQuestionnaireQuestionType)question.AgencyQuestionnaireQuestionType;
                bool isImported = question.AgencyQuestionnaireImportedAnswerType != null;
                // An imported answer is built fresh on each view and never stored. The main answer
                // excludes item answers and document links.
                var answer = isImported ? _GetImportedAnswer((AgencyQuestionnaireImportedAnswerType)question.AgencyQuestionnaireImportedAnswerType, agency, reportId, workTypeId, status)
                    : answers.FirstOrDefault(a => a.AgencyQuestionnaireQuestionId == question.Id && a.AgencyQuestionnaireItemId == null && a.OsDocumentId == null);
                var questionItems = items.Where(i => i.AgencyQuestionnaireQuestionId == question.Id).ToList();
                // itemAnswers runs parallel to questionItems, so index i in the Items projection
                // below pairs each item with its answer, or with null.
                var itemAnswers = questionItems.Select(i => answers.FirstOrDefault(a => a.AgencyQuestionnaireItemId == i.Id)).ToList();
                var model = new AgencyQuestionnaireQuestionViewModel
                {
                    Id = question.Id,
                    QuestionText = question.QuestionText,
                    QuestionType = question.AgencyQuestionnaireQuestionType,
                    IsFirstSectionHeader = previous?.AgencyQuestionnaireQuestionType == (int)AgencyQuestionnaireQuestionType.SectionHeader,
                    MaxLength = question.MaxLength,
                    Required = question.Required,
                    RequiredMessage = question.Required ? _GetRequiredMessage(type) : null,
                    ViolatingMaxCharacterLength = question.MaxLength != null && answer?.AnswerStr?.Length > question.MaxLength,
                    Readonly = isReadonly || isImported || type is AgencyQuestionnaireQuestionType.SectionHeader or AgencyQuestionnaireQuestionType.SectionSubHeader or AgencyQuestionnaireQuestionType.Information,
                    IsImported = isImported,
                    Columns = question.Columns,
                    ListUnmetStandards = question.ListUnmetStandards == true,
                    UnmetStandards = question.ListUnmetStandards == true ? unmetStandards.Item1 : new List<UnmetStandardViewModel>(),
                    StandardsUnMetForFourConsecutiveMonths = question.ListUnmetStandards == true ? unmetStandards.Item2 : new List<UnmetStandardViewModel>(),
                    HelpText = question.HelpText,
                    Answer = _ToViewModel(answer),
                    Items = questionItems.Select((item, i) => new AgencyQuestionnaireItemViewModel { Id = item.Id, Text = item.ItemText, Answer = _ToViewModel(itemAnswers[i]) }).ToList(),
                    FollowUpQuestions = _GetFollowUpQuestionViewModels(followUps.Where(f => f.AgencyQuestionnaireQuestionId == question.Id).ToList(), followUpAnswers, answer),
                    FollowUpQuestionsHtml = question.FollowUpQuestionsHtml,
                    Documents = documents.Where(d => answers.Any(a => a.AgencyQuestionnaireQuestionId == question.Id && a.OsDocumentId == d.DocumentId))
                        .Select(d => new AgencyQuestionnaireDocumentViewModel { Id = d.DocumentId, Filename = d.Filename }).ToList(),
                    FuelTypes = type == AgencyQuestionnaireQuestionType.FuelPrices ? _GetFuelTypeViewModels(agencyId, reportId) : new List<AgencyQuestionnaireFuelTypeViewModel>(),
                    HasMoreInformation = !string.IsNullOrWhiteSpace(question.MoreInformation),
                };
                // Imported and display-only questions always count as answered. For example, item
                // answers true, false and null satisfy CheckboxList but not
                // CheckboxListAllRequired. A list type with no items counts as answered, because
                // All is true over an empty list.
                model.HasAnswer = isImported || type switch
                {
                    AgencyQuestionnaireQuestionType.CheckboxList => itemAnswers.Any(a => a?.AnswerBool == true),
                    AgencyQuestionnaireQuestionType.CheckboxListAllRequired => itemAnswers.All(a => a?.AnswerBool == true),
                    AgencyQuestionnaireQuestionType.YesNoList or AgencyQuestionnaireQuestionType.YesNoNaList or AgencyQuestionnaireQuestionType.DateList => itemAnswers.All(a => _HasAnswer((int)type, a)),
                    AgencyQuestionnaireQuestionType.FileMultiple => model.Documents.Count > 0,
                    AgencyQuestionnaireQuestionType.FuelPrices => model.FuelTypes.All(f => f.NotApplicable || f.UnitCost != null),
                    AgencyQuestionnaireQuestionType.SectionHeader or AgencyQuestionnaireQuestionType.SectionSubHeader or AgencyQuestionnaireQuestionType.Information => true,
                    _ => _HasAnswer((int)type, answer),
                };
                result.Add(model);
                // Tracked after the model is added, so each question sees only the one directly
                // above it.
                previous = question;
            }
            return result;
        }

        /// <summary>
        /// Copies the agency's answers to each question's prior-year question, item answers to the
        /// items that follow on from the prior items. Returns whether anything was copied.
        /// </summary>
        private bool _CopyPreviousYearAnswers(List<AgencyQuestionnaireQuestion> questions, List<AgencyQuestionnaireItem> items, int agencyId, int reportId)
        {
            bool copied = false;
            foreach (var question in questions)
            {
                // Document links are never copied, only typed answers. The previous question
                // belongs to the earlier report, so matching on it alone finds that report's
                // answers.
                foreach (var previous in _context.AgencyQuestionnaireAnswers.Where(a => a.AgencyId == agencyId && a.AgencyQuestionnaireQuestionId == question.PreviousAgencyQuestionnaireQuestionId && a.OsDocumentId == null).ToList())
                {
                    var item = items.FirstOrDefault(i => i.AgencyQuestionnaireQuestionId == question.Id && i.PreviousAgencyQuestionnaireItemId == previous.AgencyQuestionnaireItemId);
                    // An item answer whose item has no successor item in this questionnaire is
                    // dropped instead of being stored as a main answer.
                    if (previous.AgencyQuestionnaireItemId != null && item == null) continue;
                    // The copy keeps the user who gave the original answer but takes the time of
                    // copying.
                    var answer = new AgencyQuestionnaireAnswer { AgencyQuestionnaireQuestionId = question.Id, AgencyQuestionnaireItemId = item?.Id, AgencyId = agencyId, ReportId = reportId, TimeStamp = DateTime.Now, UserId = previous.UserId };
                    _SetAnswer(answer, previous.AnswerStr, previous.AnswerDate, previous.AnswerInt, previous.AnswerBool, previous.AnswerYesNoNotApplicable);
                    _context.AgencyQuestionnaireAnswers.Add(answer);
                    copied = true;
                }
            }
            // A single save stores every copy, and none happens when nothing was copied.
            if (copied) _context.SaveChanges();
            return copied;
        }

        /// <summary>
        /// An answer taken from the agency's records: the contract number of the report's WAP
        /// production plan or CSBG work plan, else the agency's; the weatherization monitor as a WAP
        /// agency's program specialist; the submission's date and submitter; the current board chair.
        /// </summary>
        private AgencyQuestionnaireAnswer _GetImportedAnswer(AgencyQuestionnaireImportedAnswerType type, Agency agency, int reportId, int workTypeId, AgencyQuestionnaireStatus status)
        {
            int agencyId = agency.AgencyId;
            // Only AnswerStr is filled, apart from SubmissionDate, which also sets AnswerDate.
            // Types not listed give null, and the question then counts as answered all the same
            // because it is imported.
            string text = type switch
            {
                AgencyQuestionnaireImportedAnswerType.AgencyName => agency.AgencyName,
                AgencyQuestionnaireImportedAnswerType.ContractNumber => (workTypeId == (int)WorkTypeEnum.WAP
                    ? _context.AgencyWapContractNumbers.Where(c => c.AgencyId == agencyId && c.ProductionPlan.ReportId == reportId).OrderBy(c => c.ProductionPlanId).Select(c => c.ContractNumber).FirstOrDefault()
                    : _context.WorkPlanContractInfos.Where(c => c.AgencyId == agencyId && c.ReportId == reportId).OrderByDescending(c => c.Id).Select(c => c.ContractNumber).FirstOrDefault()) ?? agency.ContractNumber,
                AgencyQuestionnaireImportedAnswerType.ProgramSpecialist => _GetUserName(workTypeId == (int)WorkTypeEnum.WAP ? agency.WeatherizationMonitorId : agency.SpecialistId),
                AgencyQuestionnaireImportedAnswerType.SubmissionDate => status.SubmissionDate?.ToString("MM/dd/yyyy"),
                AgencyQuestionnaireImportedAnswerType.CompletedBy => _GetUserName(status.SubmittedById),
                AgencyQuestionnaireImportedAnswerType.BoardChair => _context.BoardMembers.Where(b => b.AgencyId == agencyId && !b.Disposed && b.Position != null && (b.EndTerm == null || b.EndTerm >= DateTime.Today)).ToList()
                    .FirstOrDefault(b => b.IsChair())?.GetFullName(),
                AgencyQuestionnaireImportedAnswerType.CountiesServed => string.Join(", ", _context.AgencyCounties.Where(c => c.AgencyId == agencyId && (c.WorkTypeId == null || c.WorkTypeId == workTypeId))
                    .Select(c => c.County.CountyName).OrderBy(n => n).ToList()),
                _ => null,
            };
            // Before submission the date is null, so both fields stay empty.
            return new AgencyQuestionnaireAnswer { AnswerStr = text, AnswerDate = type == AgencyQuestionnaireImportedAnswerType.SubmissionDate ? status.SubmissionDate : null };
        }

        /// <summary>
        /// The standards (private or public, as the agency is) not met now, and those of them that
        /// have stayed unmet through the last four months of the standards' history.
        /// </summary>
        private (List<UnmetStandardViewModel>, List<UnmetStandardViewModel>) _GetUnmetStandards(Agency agency)
        {
            // Any other organization type counts as public and is compared against the public
            // standards.
            bool isPrivate = agency.OrganizationType == (int)OrganizationTypeEnum.PrivateCAA || agency.OrganizationType == (int)OrganizationTypeEnum.PrivateNonCAA;
            // A null StandardIsMet counts as unmet here.
            var unmet = _context.VWStandardComplianceStatuses.Where(s => s.AgencyId == agency.AgencyId && s.Private == isPrivate && s.StandardIsMet != true)
                .OrderBy(s => s.CategoryOrder).ThenBy(s => s.StandardOrder).ToList();
            var ids = unmet.Select(s => s.StandardId).ToList();
            var shortTexts = _context.OsStandards.Where(s => ids.Contains(s.StandardId)).ToDictionary(s => s.StandardId, s => s.ShortText);
            var histories = _context.OsHistories.Where(h => h.AgencyId == agency.AgencyId && ids.Contains(h.StandardId)).OrderBy(h => h.Hdate).ToList();
            // Only the date part is used, so the cutoff is exactly four calendar months before
            // today.
            DateTime cutoff = DateTime.Today.AddMonths(-4);
            Func<int, bool> unmetForFourMonths = id =>
            {
                // The start is the latest history entry on or before the cutoff, and every entry
                // from it onward must be unmet. For example, with a cutoff of 1 Feb, unmet entries
                // on 15 Jan and 1 Mar qualify; a met entry on 1 Mar does not; with no entry before
                // the cutoff nothing qualifies.
                var start = histories.LastOrDefault(h => h.StandardId == id && h.Hdate <= cutoff);
                return start != null && histories.Where(h => h.StandardId == id && h.Hdate >= start.Hdate).All(h => !h.MetStatus);
            };
            // ShortText is null when no standard row matches the Id.
            Func<VWStandardComplianceStatus, UnmetStandardViewModel> toViewModel = s => new UnmetStandardViewModel { ShortText = shortTexts.GetValueOrDefault(s.StandardId), Text = s.Text };
            return (unmet.Select(toViewModel).ToList(), unmet.Where(s => unmetForFourMonths(s.StandardId)).Select(toViewModel).ToList());
        }

        private List<AgencyQuestionnaireFuelTypeViewModel> _GetFuelTypeViewModels(int agencyId, int reportId)
        {
            var prices = _context.FuelTypePrices.Where(p => p.AgencyId == agencyId && p.ReportId == reportId).ToList();
            // Every fuel type is listed, in Id order, even without a saved price, so FuelPrices
            // stays unanswered until each one has a cost or is marked N/A.
            return _context.FuelTypes.OrderBy(f => f.Id).ToList().Select(f =>
            {
                var price = prices.FirstOrDefault(p => p.FuelTypeId == f.Id);
                // Invalid is true for a saved row that is not N/A whose cost is null, 0 or
                // negative. A missing row is not invalid but leaves the question unanswered.
                return new AgencyQuestionnaireFuelTypeViewModel
                {
                    Id = f.Id,
                    Name = f.Name,
                    UnitOfMeasure = f.UnitOfMeasure,
                    UnitCost = price?.UnitCost,
                    NotApplicable = price?.NotApplicable == true,
                    Invalid = price != null && price.NotApplicable != true && !(price.UnitCost > 0),
                };
            }).ToList();
        }

        /// <summary>
        /// A follow-up is required by its required type from the main answer; of those that need at
        /// least one text answer, one answered is enough. Dates are checked against today.
        /// </summary>
        private static List<AgencyQuestionnaireFollowUpQuestionViewModel> _GetFollowUpQuestionViewModels(List<AgencyQuestionnaireFollowUpQuestion> followUps, List<AgencyQuestionnaireFollowUpAnswer> answers, IAgencyQuestionnaireAnswer parent)
        {
            Func<AgencyQuestionnaireFollowUpQuestion, AgencyQuestionnaireFollowUpAnswer> answerOf = f => answers.FirstOrDefault(a => a.AgencyQuestionnaireFollowUpQuestionId == f.Id);
            // When any follow-up of the RequireAtLeastOneFollowUpStringAnswer type has text, every
            // follow-up of that type stops being required. For example, with two of them and one
            // answered, neither is required.
            bool groupAnswered = followUps.Any(f => f.AgencyQuestionnaireRequiredType == (int)AgencyQuestionnaireFollowUpRequiredType.RequireAtLeastOneFollowUpStringAnswer && !string.IsNullOrWhiteSpace(answerOf(f)?.AnswerStr));
            // The parent answer, which may be an imported one, counts as answered when any of its
            // five fields is set.
            bool parentAnswered = parent != null && (!string.IsNullOrWhiteSpace(parent.AnswerStr) || parent.AnswerDate != null || parent.AnswerInt != null || parent.AnswerBool != null || parent.AnswerYesNoNotApplicable != null);
            return followUps.Select(f =>
            {
                var answer = answerOf(f);
                // A follow-up without a date never gets a validation message, whatever its
                // validation type.
                string message = _GetValidationMessage(f.AgencyQuestionnaireValidationType, answer?.AnswerDate);
                return new AgencyQuestionnaireFollowUpQuestionViewModel
                {
                    Id = f.Id,
                    QuestionType = f.AgencyQuestionnaireQuestionType,
                    RequiredType = f.AgencyQuestionnaireRequiredType,
                    MaxLength = f.MaxLength,
                    Required = (AgencyQuestionnaireFollowUpRequiredType)f.AgencyQuestionnaireRequiredType switch
                    {
                        AgencyQuestionnaireFollowUpRequiredType.AlwaysRequired => true,
                        AgencyQuestionnaireFollowUpRequiredType.RequiredIfYes => parent?.AnswerYesNoNotApplicable == (int)AgencyQuestionnaireYesNoNotApplicableAnswer.Yes || parent?.AnswerBool == true,
                        AgencyQuestionnaireFollowUpRequiredType.RequiredIfNo => parent?.AnswerYesNoNotApplicable == (int)AgencyQuestionnaireYesNoNotApplicableAnswer.No || parent?.AnswerBool == false,
                        AgencyQuestionnaireFollowUpRequiredType.RequiredIfNa => parent?.AnswerYesNoNotApplicable == (int)AgencyQuestionnaireYesNoNotApplicableAnswer.NotApplicable,
                        AgencyQuestionnaireFollowUpRequiredType.RequiredIfAnswerIsPresent => parentAnswered,
                        AgencyQuestionnaireFollowUpRequiredType.RequiredIfIntegerAnswerIsNonZero => parent?.AnswerInt != null && parent.AnswerInt != 0,
                        AgencyQuestionnaireFollowUpRequiredType.RequireAtLeastOneFollowUpStringAnswer => !groupAnswered,
                        _ => false,
                    },
                    HasAnswer = _HasAnswer(f.AgencyQuestionnaireQuestionType, answer),
                    ViolatingMaxCharacterLength = f.MaxLength != null && answer?.AnswerStr?.Length > f.MaxLength,
                    ViolatingValidationRule = message != null,
                    ValidationMessage = message,
                    Answer = _ToViewModel(answer),
                };
            }).ToList();
        }

        private static string _GetValidationMessage(int? validationType, DateTime? date)
        {
            // A missing date is left to the required check, so no rule message is produced.
            if (date == null) return null;
            // Only date parts are compared. For example, with today as 10 June, an answer of 10
            // June passes FutureDateIncludeToday but fails FutureDateExcludeToday.
            DateTime day = date.Value.Date, today = DateTime.Today;
            // A null or unlisted validation type gives no message.
            return (AgencyQuestionnaireValidationType?)validationType switch
            {
                AgencyQuestionnaireValidationType.FutureDateIncludeToday when day < today => "The date must be today or later.",
                AgencyQuestionnaireValidationType.FutureDateExcludeToday when day <= today => "The date must be after today.",
                AgencyQuestionnaireValidationType.PastDateIncludeToday when day > today => "The date must be today or earlier.",
                AgencyQuestionnaireValidationType.PastDateExcludeToday when day >= today => "The date must be before today.",
                _ => null,
            };
        }

        /// <summary>
        /// Every required answer given and within its length, every follow-up as its rules ask, fuel
        /// costs above zero; each discretionary request says whether its money was spent, its goals
        /// met and whether it is a pilot project, explaining what was not spent, goals not met and a
        /// pilot project.
        /// </summary>
        private static List<string> _Validate(AgencyQuestionnaireSectionViewModel model)
        {
            var messages = new List<string>();
            foreach (var question in model.Questions)
            {
                // HTML is stripped so messages name the question by its plain text. A null text
                // gives an empty label.
                string text = (question.QuestionText ?? "").StripHtml().Trim();
                // Imported and display-only questions never fail this check, because their
                // HasAnswer is always true.
                if (question.Required && !question.HasAnswer) messages.Add($"{text}: {question.RequiredMessage}");
                if (question.ViolatingMaxCharacterLength) messages.Add($"{text}: the answer is longer than {question.MaxLength} characters.");
                // A single message is added per question, however many fuel types are invalid.
                if (question.FuelTypes.Any(f => f.Invalid)) messages.Add($"{text}: a unit cost must be greater than zero.");
                foreach (var followUp in question.FollowUpQuestions)
                {
                    // Follow-up messages name only the parent question, so two failing follow-ups
                    // produce the same text, which Distinct below collapses into one.
                    if (followUp.Required && !followUp.HasAnswer) messages.Add($"{text}: a follow-up answer is required.");
                    if (followUp.ViolatingMaxCharacterLength) messages.Add($"{text}: a follow-up answer is longer than {followUp.MaxLength} characters.");
                    if (followUp.ViolatingValidationRule) messages.Add($"{text}: {followUp.ValidationMessage}");
                }
            }
            // The expended and pilot answers are compared with the Yes and No values of the
            // Yes/No/Not Applicable answer.
            int yes = (int)AgencyQuestionnaireYesNoNotApplicableAnswer.Yes, no = (int)AgencyQuestionnaireYesNoNotApplicableAnswer.No;
            foreach (var request in model.DiscretionaryRequests)
            {
                // Only goals with text are checked, so a request with no goal text needs no goal
                // answers or comments.
                var goals = new[] { (request.Goal1, request.Goal1MetAnswer), (request.Goal2, request.Goal2MetAnswer), (request.Goal3, request.Goal3MetAnswer) }.Where(g => !string.IsNullOrWhiteSpace(g.Item1)).ToList();
                if (request.FullAmountExpended == null) messages.Add($"{request.Name}: answer whether the full amount was expended.");
                else if (request.FullAmountExpended == no && string.IsNullOrWhiteSpace(request.NotExpendedExplanation)) messages.Add($"{request.Name}: explain why the full amount was not expended.");
                // Any goal answer other than Met, once every goal has an answer, requires
                // GoalComments.
                if (goals.Any(g => g.Item2 == null)) messages.Add($"{request.Name}: answer whether each goal was met.");
                else if (goals.Any(g => g.Item2 != (int)DiscretionaryRequestGoalMetanswer.Met) && string.IsNullOrWhiteSpace(request.GoalComments)) messages.Add($"{request.Name}: comment on the goals not met.");
                // A pilot answer of Yes requires an explanation; any other answer needs none.
                if (request.IsPilotProject == null) messages.Add($"{request.Name}: answer whether this is a pilot project.");
                else if (request.IsPilotProject == yes && string.IsNullOrWhiteSpace(request.PilotProjectExplanation)) messages.Add($"{request.Name}: explain the pilot project.");
            }
            // Messages keep their first-seen order after duplicates are removed.
            return messages.Distinct().ToList();
        }

        public SaveAgencyQuestionnaireSectionViewModel SaveAgencyQuestionnaireSection(int sectionId, User user)
        {
            // _StartEdit rejects read-only questionnaires and may add a new status and section
            // status.
            var (section, sectionStatus) = _StartEdit(sectionId, null, user);
            // Saving first stores a newly started status, so the view model built next reads that
            // row instead of making another unsaved one.
            _context.SaveChanges();
            // Validation runs on the same view model the user sees for their own agency, including
            // imported and copied answers.
            var messages = _Validate(_GetSectionViewModel(sectionId, user.AgencyId, user));
            // Complete is true only when validation gave no messages, and only this method sets it
            // back to true.
            sectionStatus.Complete = messages.Count == 0;
            sectionStatus.LastSaved = DateTime.Now;
            sectionStatus.LastSavedById = user.UserId;
            _context.SaveChanges();
            // The model is rebuilt after the save so it shows the new Complete flag and status.
            return new SaveAgencyQuestionnaireSectionViewModel { Model = _GetSectionViewModel(section.Id, user.AgencyId, user), ErrorMessages = messages };
        }

        public AgencyQuestionnaireSectionViewModel SaveAgencyQuestionnaireAnswer(SaveAgencyQuestionnaireAnswerDTO saveAgencyQuestionnaireAnswer, int workTypeId, User user)
        {
            var dto = saveAgencyQuestionnaireAnswer;
            var question = _context.AgencyQuestionnaireQuestions.Single(q => q.Id == dto.QuestionId);
            // The check runs before _StartEdit, so a mismatched item throws with nothing changed.
            if (dto.ItemId != null && !_context.AgencyQuestionnaireItems.Any(i => i.Id == dto.ItemId && i.AgencyQuestionnaireQuestionId == question.Id)) throw new Exception("The item is not one of the question's");
            // The passed work type matters only when a new status is created, where it decides
            // HasSubcontractors.
            var (section, _) = _StartEdit(question.AgencyQuestionnaireSectionId, workTypeId, user);
            // There is one row per question, item, agency and report, excluding document links,
            // and it is updated in place.
            var answer = _context.AgencyQuestionnaireAnswers.FirstOrDefault(a => a.AgencyQuestionnaireQuestionId == question.Id && a.AgencyQuestionnaireItemId == dto.ItemId
                && a.AgencyId == user.AgencyId && a.ReportId == section.ReportId && a.OsDocumentId == null);
            if (answer == null)
            {
                answer = new AgencyQuestionnaireAnswer { AgencyQuestionnaireQuestionId = question.Id, AgencyQuestionnaireItemId = dto.ItemId, AgencyId = user.AgencyId, ReportId = section.ReportId };
                _context.AgencyQuestionnaireAnswers.Add(answer);
            }
            // Every field is overwritten, so the DTO must carry the whole answer, not a single
            // changed part.
            _SetAnswer(answer, dto.AnswerStr, dto.AnswerDate, dto.AnswerInt, dto.AnswerBool, dto.AnswerYesNoNotApplicable);
            answer.TimeStamp = DateTime.Now;
            answer.UserId = user.UserId;
            _context.SaveChanges();
            return _GetSectionViewModel(section.Id, user.AgencyId, user);
        }

        public AgencyQuestionnaireSectionViewModel SaveAgencyQuestionnaireFollowUpAnswer(SaveAgencyQuestionnaireFollowUpAnswerDTO saveAgencyQuestionnaireFollowUpAnswer, User user)
        {
            var dto = saveAgencyQuestionnaireFollowUpAnswer;
            var followUp = _context.AgencyQuestionnaireFollowUpQuestions.Single(f => f.Id == dto.FollowUpQuestionId);
            // The section, and so the read-only check, is found through the follow-up's parent
            // question.
            int sectionId = _context.AgencyQuestionnaireQuestions.Where(q => q.Id == followUp.AgencyQuestionnaireQuestionId).Select(q => q.AgencyQuestionnaireSectionId).Single();
            _StartEdit(sectionId, null, user);
            // The row is matched by agency and follow-up only; no report filter is applied.
            var answer = _context.AgencyQuestionnaireFollowUpAnswers.FirstOrDefault(a => a.AgencyId == user.AgencyId && a.AgencyQuestionnaireFollowUpQuestionId == followUp.Id);
            if (answer == null)
            {
                answer = new AgencyQuestionnaireFollowUpAnswer { AgencyId = user.AgencyId, AgencyQuestionnaireQuestionId = followUp.AgencyQuestionnaireQuestionId, AgencyQuestionnaireFollowUpQuestionId = followUp.Id };
                _context.AgencyQuestionnaireFollowUpAnswers.Add(answer);
            }
            _SetAnswer(answer, dto.AnswerStr, dto.AnswerDate, dto.AnswerInt, dto.AnswerBool, dto.AnswerYesNoNotApplicable);
            _context.SaveChanges();
            return _GetSectionViewModel(sectionId, user.AgencyId, user);
        }

        public AgencyQuestionnaireSectionViewModel SaveAgencyQuestionnaireDiscretionaryAnswers(SaveAgencyQuestionnaireDiscretionaryMonitoringDTO saveAgencyQuestionnaireDiscretionaryMonitoring, int workTypeId, User user)
        {
            var dto = saveAgencyQuestionnaireDiscretionaryMonitoring;
            var (section, _) = _StartEdit(dto.SectionId, workTypeId, user);
            // This throws after _StartEdit but before any save, so nothing is stored.
            if (!section.ForDiscretionary) throw new Exception("The section has no discretionary requests");
            // Only the agency's own qualifying requests can be changed; an Id outside this list
            // throws, and the whole save is abandoned before SaveChanges.
            var requests = _GetDiscretionaryRequests(section.ReportId, user.AgencyId).ToList();
            // The request's explanation and comment columns hold no nulls.
            foreach (var answers in dto.DiscretionaryRequests ?? new List<SaveAgencyQuestionnaireDiscretionaryRequestDTO>())
            {
                var request = requests.FirstOrDefault(r => r.Id == answers.DiscretionaryRequestId) ?? throw new Exception("Invalid Permissions");
                request.FullAmountExpended = answers.FullAmountExpended;
                request.NotExpendedExplanation = answers.NotExpendedExplanation ?? "";
                request.Goal1MetAnswer = answers.Goal1MetAnswer;
                request.Goal2MetAnswer = answers.Goal2MetAnswer;
                request.Goal3MetAnswer = answers.Goal3MetAnswer;
                request.GoalComments = answers.GoalComments ?? "";
                request.IsPilotProject = answers.IsPilotProject;
                request.PilotProjectExplanation = answers.PilotProjectExplanation ?? "";
            }
            // There is one closing comments row per agency and report, created on first save. The
            // answer is stored as given, including null.
            var closingComments = _context.AgencyQuestionnaireClosingComments.FirstOrDefault(c => c.AgencyId == user.AgencyId && c.ReportId == section.ReportId);
            if (closingComments == null)
            {
                closingComments = new AgencyQuestionnaireClosingComments { AgencyId = user.AgencyId, ReportId = section.ReportId };
                _context.AgencyQuestionnaireClosingComments.Add(closingComments);
            }
            closingComments.Answer = dto.ClosingComments;
            _context.SaveChanges();
            return _GetSectionViewModel(section.Id, user.AgencyId, user);
        }

        #endregion

        #region documents and fuel prices

        public AgencyQuestionnaireSectionViewModel AddDocumentsToQuestion(int questionId, List<int> documentIds, User user)
        {
            var question = _context.AgencyQuestionnaireQuestions.Single(q => q.Id == questionId);
            var (section, _) = _StartEdit(question.AgencyQuestionnaireSectionId, null, user);
            // Repeated Ids are handled once, and a link that already exists is not added again.
            foreach (int documentId in documentIds.Distinct())
            {
                // Single throws for an unknown document Id, abandoning the whole call before
                // anything is saved.
                var document = _context.OsDocuments.Single(d => d.DocumentId == documentId);
                // Documents of another agency, or disposed ones, make the call throw before
                // SaveChanges, so none of the listed documents is linked.
                if (document.AgencyId != user.AgencyId || document.Disposed) throw new Exception("Invalid Permissions");
                // Each document link is its own answer row with OsDocumentId set, which is why the
                // main-answer lookups exclude such rows.
                if (!_context.AgencyQuestionnaireAnswers.Any(a => a.AgencyQuestionnaireQuestionId == questionId && a.AgencyId == user.AgencyId && a.ReportId == section.ReportId && a.OsDocumentId == documentId))
                    _context.AgencyQuestionnaireAnswers.Add(new AgencyQuestionnaireAnswer { AgencyQuestionnaireQuestionId = questionId, AgencyId = user.AgencyId, ReportId = section.ReportId, OsDocumentId = documentId, TimeStamp = DateTime.Now, UserId = user.UserId });
            }
            _context.SaveChanges();
            return _GetSectionViewModel(section.Id, user.AgencyId, user);
        }

        /// <summary>
        /// Takes the document off the question; the document stays with the agency.
        /// </summary>
        public AgencyQuestionnaireSectionViewModel RemoveDocumentFromQuestion(int questionId, int documentId, User user)
        {
            var question = _context.AgencyQuestionnaireQuestions.Single(q => q.Id == questionId);
            var (section, _) = _StartEdit(question.AgencyQuestionnaireSectionId, null, user);
            // Every link row for this document on the question, agency and report is removed; the
            // document row itself is untouched.
            _context.AgencyQuestionnaireAnswers.RemoveRange(_context.AgencyQuestionnaireAnswers.Where(a => a.AgencyQuestionnaireQuestionId == questionId && a.AgencyId == user.AgencyId && a.ReportId == section.ReportId && a.OsDocumentId == documentId));
            _context.SaveChanges();
            return _GetSectionViewModel(section.Id, user.AgencyId, user);
        }

        /// <summary>
        /// A fuel type marked not applicable keeps no unit cost.
        /// </summary>
        public AgencyQuestionnaireSectionViewModel SaveFuelPrice(SaveFuelPriceDTO saveFuelPrice, int reportId, User user)
        {
            var dto = saveFuelPrice;
            // _StartEdit checks only the section, while the price is keyed by the reportId passed
            // in, the agency and the fuel type.
            var (section, _) = _StartEdit(dto.SectionId, null, user);
            // Single throws for an unknown fuel type.
            var fuelType = _context.FuelTypes.Single(f => f.Id == dto.FuelTypeId);
            var price = _context.FuelTypePrices.FirstOrDefault(p => p.AgencyId == user.AgencyId && p.ReportId == reportId && p.FuelTypeId == fuelType.Id);
            if (price == null)
            {
                price = new FuelTypePrice { AgencyId = user.AgencyId, ReportId = reportId, FuelTypeId = fuelType.Id };
                _context.FuelTypePrices.Add(price);
            }
            price.NotApplicable = dto.NotApplicable;
            // For example, NotApplicable with a cost of 3.5 stores a null cost, so the spreadsheet
            // shows N/A and the row is never invalid.
            price.UnitCost = dto.NotApplicable ? null : dto.UnitCost;
            _context.SaveChanges();
            return _GetSectionViewModel(section.Id, user.AgencyId, user);
        }

        public FileStream DownloadFuelPricesReport(int reportId, User loggedInUser)
        {
            // Generating the spreadsheet requires a system administrator, so the download does
            // too.
            string path = _GenerateFuelPricesReport(reportId, loggedInUser);
            // DeleteOnClose removes the file once the download has been sent.
            return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None, 4096, FileOptions.DeleteOnClose);
        }

        public void EmailFuelPricesReport(int reportId, User loggedInUser)
        {
            // The spreadsheet goes only to the requesting administrator's own address, and the
            // file is removed after sending, as the flag asks.
            string path = _GenerateFuelPricesReport(reportId, loggedInUser);
            _emailService.SendEmail(new EmailParams
            {
                Recipients = new List<string> { loggedInUser.Email },
                Subject = "Fuel Prices Report",
                ToName = loggedInUser.GetFullName(),
                Body = "The Fuel Prices Report of " + _context.Reports.Where(r => r.ReportId == reportId).Select(r => r.Name).Single() + " is attached.",
                AttachmentPaths = new List<string> { path },
                DeleteAttachmentsAfterSending = true,
                Signature = true,
                WorkTypeId = _GetWorkTypeId(reportId),
            });
        }

        /// <summary>
        /// One row per agency that entered fuel prices in the report, one column per fuel type: its
        /// unit cost, or N/A.
        /// </summary>
        private string _GenerateFuelPricesReport(int reportId, User user)
        {
            // Administrator only, so both the download and the email throw for anyone else.
            _RequireSystemAdmin(user);
            var fuelTypes = _context.FuelTypes.OrderBy(f => f.Id).ToList();
            var prices = _context.FuelTypePrices.Where(p => p.ReportId == reportId).ToList();
            // Agencies appear only when they have at least one fuel price row in the report,
            // sorted by name.
            var agencyIds = prices.Select(p => p.AgencyId).Distinct().ToList();
            var agencies = _context.Agencies.Where(a => agencyIds.Contains(a.AgencyId)).OrderBy(a => a.AgencyName).ToList();

            XSSFWorkbook book = new XSSFWorkbook();
            ISheet sheet = book.CreateSheet("Fuel Prices");
            IRow header = sheet.CreateRow(0);
            header.CreateCell(0).SetCellValue("Agency");
            // Column widths are in 1/256ths of a character, as POI spreadsheet widths are.
            sheet.SetColumnWidth(0, 10000);
            foreach (var fuelType in fuelTypes)
            {
                // The new cell's index is the count of cells so far, so fuel columns follow the
                // Agency column in fuel type Id order.
                header.CreateCell(header.Cells.Count).SetCellValue($"{fuelType.Name} (per {fuelType.UnitOfMeasure})");
                sheet.SetColumnWidth(header.Cells.Count - 1, 6000);
            }
            int rowNum = 1;
            foreach (var agency in agencies)
            {
                IRow row = sheet.CreateRow(rowNum++);
                row.CreateCell(0).SetCellValue(agency.AgencyName);
                foreach (var fuelType in fuelTypes)
                {
                    var price = prices.FirstOrDefault(p => p.AgencyId == agency.AgencyId && p.FuelTypeId == fuelType.Id);
                    // A cell is created for each fuel type even without a price, keeping later
                    // columns under their headers; it stays blank when there is no price.
                    ICell cell = row.CreateCell(row.Cells.Count);
                    if (price?.NotApplicable == true) cell.SetCellValue("N/A");
                    else if (price?.UnitCost != null) cell.SetCellValue((double)price.UnitCost.Value);
                }
            }

            // Without a DirectoryRoot setting the system temp folder is used, and the uploads
            // folder is created if missing.
            var directory = Path.Combine(_configuration.GetValue<string>("DirectoryRoot") ?? Path.GetTempPath(), "uploads");
            Directory.CreateDirectory(directory);
            // The Guid in the name keeps reports generated at the same time from overwriting each
            // other.
            var path = Path.Combine(directory, $"FuelPricesReport-{reportId}-{Guid.NewGuid():N}.xlsx");
            // The stream is closed before the path is returned, so the file is complete when it is
            // opened for download or attached.
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                book.Write(stream);
            }
            return path;
        }

        #endregion

        #region status, submission and review

        public AgencyQuestionnaireStatusViewModel GetAgencyQuestionnaireStatusViewModel(int reportId, int? agencyId, User user)
        {
            int id = _GetPermittedAgencyId(agencyId, user);
            // The status may be a new unsaved one for an agency that has not started, which shows
            // as in progress.
            return _GetStatusViewModel(user, id, reportId, _GetStatusOrNew(id, reportId, _GetWorkTypeId(reportId)));
        }

        /// <summary>
        /// Submits the user's agency's questionnaire when every section is complete; its returned
        /// alerts are worked and the program specialist is alerted.
        /// </summary>
        public AgencyQuestionnaireStatusViewModel SubmitAgencyQuestionnaire(int reportId, int workTypeId, User user)
        {
            var status = _GetStatusOrNew(user.AgencyId, reportId, workTypeId);
            var model = _GetStatusViewModel(user, user.AgencyId, reportId, status);
            // The exception carries the first unavailable reason, for example the names of the
            // incomplete sections.
            if (!model.SubmissionAvailable) throw new Exception(model.SubmissionUnavailableReason);
            // A questionnaire submitted before any edit gets its status row here.
            if (status.Id == 0) _context.AgencyQuestionnaireStatuses.Add(status);
            status.Status = (int)AgencyQuestionnaireStatusEnum.Submitted;
            status.SubmittedById = user.UserId;
            status.SubmissionDate = DateTime.Now;
            // Clearing the single section send back makes every section read-only again once
            // submitted.
            status.SingleSectionSendBackId = null;
            // The alert goes to the program specialist and is stored by the same save as the
            // status.
            _AddAlert(status, workTypeId, AlertType.MelbenexAgencyQuestionnaireSubmitted, true, "Agency Questionnaire Submitted", "{0} submitted its {1} Agency Questionnaire.");
            _context.SaveChanges();
            // Runs only after the save succeeds, so returned alerts are marked worked only for a
            // stored submission.
            _alertService.SetReportAlertsOfTypeWorked(user.AgencyId, AlertType.AgencyQuestionnaireReturned, reportId);
            return _GetStatusViewModel(user, user.AgencyId, reportId, status);
        }

        /// <summary>
        /// Returns the questionnaire to the agency: one section (which alone becomes editable), or the
        /// whole of it with its commented sections incomplete again.
        /// </summary>
        public AgencyQuestionnaireSectionViewModel SendBackAgencyQuestionnaire(int reportId, int sectionId, int? agencyId, bool singleSection, User user)
        {
            _RequireSystemAdmin(user);
            // A null agency means the administrator's own agency.
            int id = agencyId ?? user.AgencyId;
            var status = _GetSubmittedStatus(id, reportId);
            var sectionIds = _GetSections(reportId, id, status).Select(s => s.Id).ToList();
            // Single throws for an unknown section when sending back one section alone.
            if (singleSection && _context.AgencyQuestionnaireSections.Single(s => s.Id == sectionId).CanSendBackSingleSection != true) throw new Exception("This section cannot be sent back alone");
            // Sending one section back resets only that section's row. Otherwise only sections
            // with non-blank review comments are reset. A section with no status row has nothing
            // to reset.
            var sentBack = _context.AgencyQuestionnaireSectionStatuses.Where(s => s.AgencyId == id && sectionIds.Contains(s.AgencyQuestionnaireSectionId)).ToList()
                .Where(s => singleSection ? s.AgencyQuestionnaireSectionId == sectionId : !string.IsNullOrWhiteSpace(s.MelbenexComments)).ToList();
            // Sections not reset stay complete, so the agency needs to fix and save only the reset
            // ones before submitting again.
            sentBack.ForEach(s => s.Complete = false);
            status.Status = (int)AgencyQuestionnaireStatusEnum.SentBack;
            // With a single section set, _IsReadonly lets the agency edit that section alone;
            // otherwise every section is editable.
            status.SingleSectionSendBackId = singleSection ? sectionId : null;
            // This alert goes to the agency, not the program specialist, and is stored with the
            // status change.
            _AddAlert(status, _GetWorkTypeId(reportId), AlertType.AgencyQuestionnaireReturned, false, "Agency Questionnaire Returned", "The {1} Agency Questionnaire of {0} was sent back for changes.");
            _context.SaveChanges();
            // Runs after the save, so the submitted alert is marked worked only once the send back
            // is stored.
            _alertService.SetReportAlertsOfTypeWorked(id, AlertType.MelbenexAgencyQuestionnaireSubmitted, reportId);
            // Returns the view of the section the administrator acted from, now showing review
            // buttons gone.
            return _GetSectionViewModel(sectionId, id, user);
        }

        public AgencyQuestionnaireSectionViewModel AcceptAgencyQuestionnaire(int reportId, int sectionId, int? agencyId, User user)
        {
            _RequireSystemAdmin(user);
            int id = agencyId ?? user.AgencyId;
            var status = _GetSubmittedStatus(id, reportId);
            // Accepting makes every section read-only for the agency, and no action shown here
            // leaves this status.
            status.Status = (int)AgencyQuestionnaireStatusEnum.Accepted;
            status.ApproverId = user.UserId;
            _context.SaveChanges();
            // Runs after the save, so the submitted alert is marked worked only once acceptance is
            // stored.
            _alertService.SetReportAlertsOfTypeWorked(id, AlertType.MelbenexAgencyQuestionnaireSubmitted, reportId);
            return _GetSectionViewModel(sectionId, id, user);
        }

        public AgencyQuestionnaireSectionViewModel SaveMelbenexComments(int sectionId, int? agencyId, string comments, User user)
        {
            _RequireSystemAdmin(user);
            int id = agencyId ?? user.AgencyId;
            var section = _context.AgencyQuestionnaireSections.Single(s => s.Id == sectionId);
            // Called only for its check: the comments can be saved only while the questionnaire
            // awaits review, and the status it returns is not used.
            _GetSubmittedStatus(id, section.ReportId);
            // A section status row is created when missing, so comments can be stored for a
            // section the agency never saved.
            _GetSectionStatus(id, sectionId, true).MelbenexComments = comments;
            _context.SaveChanges();
            return _GetSectionViewModel(sectionId, id, user);
        }

        public FullAgencyQuestionnaireViewModel GetFullAgencyQuestionnaireViewModel(int reportId, int? agencyId, User user)
        {
            int id = _GetPermittedAgencyId(agencyId, user);
            var status = _GetStatusOrNew(id, reportId, _GetWorkTypeId(reportId));
            // Each visible section is built in full and separately, including its own status
            // summary. This is not rendering mode, so an editable questionnaire may copy
            // previous-year answers here.
            return new FullAgencyQuestionnaireViewModel { Sections = _GetSections(reportId, id, status).Select(s => _GetSectionViewModel(s.Id, id, user)).ToList() };
        }

        /// <summary>
        /// The agencies of the report's work type reporting in it, each in the list of its
        /// questionnaire's state.
        /// </summary>
        public ReviewAgencyQuestionnairesViewModel GetReviewAgencyQuestionnairesViewModel(int reportId, User user)
        {
            _RequireSystemAdmin(user);
            int workTypeId = _GetWorkTypeId(reportId);
            // The database filters by disposal and work type; IsReportingEntity is applied in
            // memory to the loaded agencies.
            var agencies = _context.Agencies.Where(a => a.Disposed != true && a.AgencyWorkTypes.Any(t => t.WorkTypeId == workTypeId)).ToList()
                .Where(a => a.IsReportingEntity(reportId)).OrderBy(a => a.AgencyName).ToList();
            // All status rows of the report are loaded once, and the latest per agency is picked
            // in the loop.
            var statuses = _context.AgencyQuestionnaireStatuses.Where(s => s.ReportId == reportId).ToList();
            var model = new ReviewAgencyQuestionnairesViewModel
            {
                FirstSectionId = GetFirstAgencyQuestionnaireSectionId(reportId) ?? 0,
                WorkTypeName = _context.WorkTypes.Where(w => w.Id == workTypeId).Select(w => w.Name).FirstOrDefault(),
                SubmittedQuestionnaires = new(),
                AcceptedQuestionnaires = new(),
                InProgressQuestionnaires = new(),
            };
            foreach (var agency in agencies)
            {
                // An agency with no row shows as Not Started.
                var status = statuses.Where(s => s.AgencyId == agency.AgencyId).OrderByDescending(s => s.Id).FirstOrDefault();
                var questionnaire = new ReviewAgencyQuestionnaireViewModel
                {
                    AgencyName = agency.AgencyName,
                    AgencyId = agency.AgencyId,
                    SubmissionDate = status?.SubmissionDate,
                    ApproverName = _GetUserName(status?.ApproverId) ?? "",
                    ProgramSpecialistName = _GetUserName(workTypeId == (int)WorkTypeEnum.WAP ? agency.WeatherizationMonitorId : agency.SpecialistId) ?? "",
                };
                switch ((AgencyQuestionnaireStatusEnum?)status?.Status)
                {
                    case AgencyQuestionnaireStatusEnum.Submitted:
                        questionnaire.Status = "Submitted";
                        model.SubmittedQuestionnaires.Add(questionnaire);
                        break;
                    case AgencyQuestionnaireStatusEnum.Accepted:
                        questionnaire.Status = "Accepted";
                        model.AcceptedQuestionnaires.Add(questionnaire);
                        break;
                    default:
                        // Sent back and in-progress questionnaires share the in-progress list and
                        // differ only in their label.
                        questionnaire.Status = status == null ? "Not Started" : status.Status == (int)AgencyQuestionnaireStatusEnum.SentBack ? "In Progress (Sent Back)" : "In Progress";
                        model.InProgressQuestionnaires.Add(questionnaire);
                        break;
                }
            }
            return model;
        }

        public int? GetFirstAgencyQuestionnaireSectionId(int reportId) =>
            _context.AgencyQuestionnaireSections.Where(s => s.ReportId == reportId).OrderBy(s => s.Order).Select(s => (int?)s.Id).FirstOrDefault();

        public AgencyQuestionnaireMoreInformationViewModel GetMoreInformationViewModel(int questionId, Guid userLoginGuid)
        {
            // Any user found by the login Guid may read the text; no agency or permission check
            // applies.
            if (new User(_context).GetUserFromLoginGuid(userLoginGuid) == null) throw new Exception("User Not Found");
            // Single throws for an unknown question Id.
            return new AgencyQuestionnaireMoreInformationViewModel { MoreInformation = _context.AgencyQuestionnaireQuestions.Where(q => q.Id == questionId).Select(q => q.MoreInformation).Single() };
        }

        #endregion
    }
}

/*
 * Handles discretionary requests (CSBG) and additional funding requests (WAP) from creation
 * through submission, processing or denial, and the report questions they answer. Access is
 * decided in two places: _GetAgencyId limits which agency's requests a user reaches, and
 * DiscretionaryRequestReadonly decides whether a request may change. Each action loads the request
 * through those checks, changes it and saves. It then rebuilds the view through
 * _GetDiscretionaryRequestViewModel, whose flags such as SubmissionAvailable and ProcessAvailable
 * also decide whether submit, process and deny go ahead. WAP budget work and alert bookkeeping are
 * passed to the injected services. Submit, process and deny then mark alerts worked once their own
 * changes are saved. The administrator tools reorder questions, copy the previous report's granted
 * requests for the questionnaire, and move requests of the older form onto questions.
 */
using COPOSWeb.Enums;
using COPOSWeb.ExtensionMethods;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel;
using COPOSWeb.Repository.ViewModel.DiscretionaryRequest;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.DiscretionaryRequestService
{
    /// <summary>
    /// An agency asks for discretionary funds (CSBG) or additional funding (WAP, tied to a
    /// production plan) with a request: a name, an amount, answers to the report's questions, a
    /// budget and documents. Its executive director (or a delegate) submits it once complete; the
    /// state processes it, which grants the amount asked for, or denies it, which sends it back
    /// to the agency with comments.
    /// </summary>
    public class DiscretionaryRequestService : IDiscretionaryRequestService
    {
        private readonly COPOSWebContext _context;
        /// <summary>
        /// Handles WAP budgets tied to additional funding requests: it sets up new requests, moves
        /// them to the newest allocation and reopens the production plan.
        /// </summary>
        private readonly IWapBudgetSubmissionService _wapBudgetSubmissionService;
        /// <summary>
        /// Marks the alerts of a request as worked once it is submitted, processed or denied.
        /// </summary>
        private readonly IAlertService _alertService;

        public DiscretionaryRequestService(COPOSWebContext context, IWapBudgetSubmissionService wapBudgetSubmissionService, IAlertService alertService)
        {
            _context = context;
            _wapBudgetSubmissionService = wapBudgetSubmissionService;
            _alertService = alertService;
        }

        public ManageDiscretionaryRequestsViewModel GetManageDiscretionaryRequestViewModel(int reportId, int? productionPlanId, int? agencyId, User user)
        {
            // Throws when the user asks for another agency without being an administrator or
            // aggregate read-only.
            int requestAgencyId = _GetAgencyId(user, agencyId);
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            // Excludes questionnaire-only copies; a null productionPlanId lists the report's
            // requests of every plan.
            var discretionaryRequests = _GetDiscretionaryRequests(reportId, productionPlanId).Where(d => d.AgencyId == requestAgencyId).OrderBy(d => d.Id).ToList();
            return new ManageDiscretionaryRequestsViewModel
            {
                DiscretionaryRequestViewModels = discretionaryRequests.Select(d => _GetDiscretionaryRequestViewModel(d, null, user, false)).ToList(),
                CanAddNewDiscretionaryRequests = requestAgencyId == user.AgencyId && _CanAddNewDiscretionaryRequests(report, productionPlanId, user),
                Readonly = requestAgencyId != user.AgencyId || user.IsUserType(UserTypeEnum.AggregateReadonly),
                LoggedInUserIsSystemAdmin = user.IsUserType(UserTypeEnum.SystemAdministrator),
                ReportName = report.Name ?? "",
            };
        }

        /// <summary>
        /// The agency's documents of the report's work type (or of none), disposed ones included.
        /// </summary>
        public DiscretionaryRequestDocumentsViewModel GetDiscretionaryRequestDocumentsViewModel(int reportId, int? agencyId, User user)
        {
            // The agency id resolves with the same permission check as the request list.
            int documentAgencyId = _GetAgencyId(user, agencyId);
            // Single throws for an unknown report; the work type may be null, and then only
            // documents with no work type match.
            int? workTypeId = _context.Reports.Where(r => r.ReportId == reportId).Select(r => r.WorkTypeId).Single();
            var documents = _context.OsDocuments.Where(d => d.AgencyId == documentAgencyId && (d.WorkTypeId == null || d.WorkTypeId == workTypeId)).OrderByDescending(d => d.UploadDate)
                .Select(d => new DiscretionaryRequestDocumentViewModel { DocumentId = d.DocumentId, Filename = d.Filename, DocumentTypeId = d.DocumentTypeId, Disposed = d.Disposed }).ToList();
            // Both lists come from the same query: one sorted by filename and one kept newest
            // first.
            return new DiscretionaryRequestDocumentsViewModel
            {
                DocumentsByName = documents.OrderBy(d => d.Filename).ToList(),
                DocumentsByDate = documents,
                DocumentTypes = _context.OsDocumentTypes.OrderBy(t => t.Text).Select(t => new DiscretionaryRequestDocumentTypeViewModel { DocumentTypeId = t.Id, DocumentTypeName = t.Text }).ToList(),
            };
        }

        /// <summary>
        /// Id 0 gives the form of a new request of the user's agency.
        /// </summary>
        public DiscretionaryRequestViewModel GetDiscretionaryRequestViewModel(int discretionaryRequestId, int reportId, int? productionPlanId, WapBudgetViewModel wapBudgetViewModel, User user)
        {
            // Id 0 builds a fresh request with Id 0 that is not added to the context, so viewing
            // the form stores nothing.
            var discretionaryRequest = discretionaryRequestId == 0 ? _NewDiscretionaryRequest(user.AgencyId, reportId, productionPlanId) : _GetDiscretionaryRequest(discretionaryRequestId, user);
            return _GetDiscretionaryRequestViewModel(discretionaryRequest, wapBudgetViewModel, user, true);
        }

        /// <summary>
        /// Saves what the agency has entered so far, without checking it.
        /// </summary>
        public DiscretionaryRequestViewModel AutoSaveDiscretionaryRequest(SaveDiscretionaryRequestDTO saveDiscretionaryRequest, WapBudgetViewModel wapBudgetViewModel, User user)
        {
            // Without checks, only the masquerade, permission and read-only rules can block the
            // save, and their messages are discarded. When nothing was saved, the stored request
            // is shown again, or an empty form when the id is 0.
            var discretionaryRequest = _SaveDiscretionaryRequest(saveDiscretionaryRequest, user, new List<string>(), false);
            var request = saveDiscretionaryRequest.DiscretionaryRequest;
            return discretionaryRequest == null ? GetDiscretionaryRequestViewModel(request.Id, request.ReportId, request.ProductionPlanId, wapBudgetViewModel, user)
                : _GetDiscretionaryRequestViewModel(discretionaryRequest, wapBudgetViewModel, user, true);
        }

        public SaveDiscretionaryRequestViewModel SaveDiscretionaryRequest(SaveDiscretionaryRequestDTO saveDiscretionaryRequest, WapBudgetViewModel wapBudgetViewModel, User user)
        {
            var errorMessages = new List<string>();
            // Valid is false exactly when the save returned null, and then no request view is
            // built.
            var discretionaryRequest = _SaveDiscretionaryRequest(saveDiscretionaryRequest, user, errorMessages, true);
            return new SaveDiscretionaryRequestViewModel
            {
                DiscretionaryRequestId = discretionaryRequest?.Id ?? saveDiscretionaryRequest.DiscretionaryRequest.Id,
                Valid = discretionaryRequest != null,
                ErrorMessages = errorMessages,
                DiscretionaryRequestViewModel = discretionaryRequest == null ? null : _GetDiscretionaryRequestViewModel(discretionaryRequest, wapBudgetViewModel, user, true),
                WapBudgetViewModel = wapBudgetViewModel,
            };
        }

        /// <summary>
        /// Does nothing unless submission is available (see the view model).
        /// </summary>
        public DiscretionaryRequestViewModel SubmitDiscretionaryRequest(int discretionaryRequestId, WapBudgetViewModel wapBudgetViewModel, User user)
        {
            // Loading goes through the agency check only; the completeness, permission and status
            // rules live in SubmissionAvailable.
            var discretionaryRequest = _GetDiscretionaryRequest(discretionaryRequestId, user);
            var model = _GetDiscretionaryRequestViewModel(discretionaryRequest, wapBudgetViewModel, user, true);
            if (!model.SubmissionAvailable) return model;
            discretionaryRequest.Status = (int)DiscretionaryRequestStatus.Submitted;
            discretionaryRequest.DateSubmitted = DateTime.Now;
            // A null count is taken as 0, so the first submission stores 1.
            discretionaryRequest.SubmissionCount = (discretionaryRequest.SubmissionCount ?? 0) + 1;
            // Queues a program-specialist alert; it is stored by the SaveChanges that follows.
            _AddAlert(discretionaryRequest, model, AlertType.MelbenexDiscretionaryRequestSubmitted, true, "{0} Submitted", "{1} submitted the {0} \"{2}\".");
            _context.SaveChanges();
            // Runs after the save, so the agency's earlier returned alerts for this request are
            // closed only once the submission is stored.
            _alertService.SetDiscretionaryAlertsOfTypeWorked(discretionaryRequest.AgencyId, AlertType.AgencyDiscretionaryRequestReturned, discretionaryRequest.Id, user);
            return _GetDiscretionaryRequestViewModel(discretionaryRequest, wapBudgetViewModel, user, true);
        }

        /// <summary>
        /// Grants the amount asked for. A WAP request first moves to the newest allocation (its
        /// answers are then applied to the agency's budget for it), and the agency's production
        /// plan goes back in progress.
        /// </summary>
        public DiscretionaryRequestViewModel ProcessDiscretionaryRequest(ProcessDiscretionaryRequestDTO processDiscretionaryRequest, WapBudgetViewModel wapBudgetViewModel, User user)
        {
            // Throws with ProcessTooltip's text unless the user is an administrator and the
            // request is submitted, not disposed and balanced.
            var discretionaryRequest = _GetReviewedDiscretionaryRequest(processDiscretionaryRequest.DiscretionaryRequestId, wapBudgetViewModel, user, m => m.ProcessAvailable, m => m.ProcessTooltip);
            // For a WAP request the allocation moves before the status changes.
            if (discretionaryRequest.ProductionPlanId != null) _wapBudgetSubmissionService.UpdateAdditionalFundingRequestAllocationIdIfApplicable(discretionaryRequest.Id);
            discretionaryRequest.Status = (int)DiscretionaryRequestStatus.Processed;
            // The granted amount is always the full amount asked for.
            discretionaryRequest.ProcessedAmount = discretionaryRequest.Amount;
            discretionaryRequest.ProcessorId = user.UserId;
            discretionaryRequest.ProcessDate = DateTime.Now;
            discretionaryRequest.MelbenexComments = processDiscretionaryRequest.MelbenexComments ?? "";
            _context.SaveChanges();
            // Closes the submitted alerts for this request after the processing is stored.
            _alertService.SetDiscretionaryAlertsOfTypeWorked(discretionaryRequest.AgencyId, AlertType.MelbenexDiscretionaryRequestSubmitted, discretionaryRequest.Id, user);
            // Reopens the agency's WAP budget submission for the newest allocation of the
            // request's production plan.
            if (discretionaryRequest.ProductionPlanId != null)
                _wapBudgetSubmissionService.SetWapBudgetSubmissionToInProgresForNewestAllocation(discretionaryRequest.AgencyId, discretionaryRequest.ProductionPlanId.Value);
            return _GetDiscretionaryRequestViewModel(discretionaryRequest, wapBudgetViewModel, user, true);
        }

        /// <summary>
        /// Denying funding sends the request back to the agency with the state's comments.
        /// </summary>
        public DiscretionaryRequestViewModel DenyDiscretionaryRequest(DenyDiscretionaryRequestDTO denyDiscretionaryRequest, WapBudgetViewModel wapBudgetViewModel, User user)
        {
            // Same guard as processing, but a budget that does not balance does not block denial.
            var discretionaryRequest = _GetReviewedDiscretionaryRequest(denyDiscretionaryRequest.DiscretionaryRequestId, wapBudgetViewModel, user, m => m.DenyFundingAvailable, m => m.DenyFundingTooltip);
            discretionaryRequest.Status = (int)DiscretionaryRequestStatus.SentBack;
            discretionaryRequest.MelbenexComments = denyDiscretionaryRequest.MelbenexComments ?? "";
            // A view without the form is enough here, because the alert needs only the work type
            // and agency name.
            var model = _GetDiscretionaryRequestViewModel(discretionaryRequest, wapBudgetViewModel, user, false);
            // For example "Funding for the Additional Funding Request "Roof repairs" was denied
            // and the request returned to" followed by the agency name; the alert goes to the
            // agency, not the program specialist.
            _AddAlert(discretionaryRequest, model, AlertType.AgencyDiscretionaryRequestReturned, false, "{0} Returned", "Funding for the {0} \"{2}\" was denied and the request returned to {1}.");
            _context.SaveChanges();
            _alertService.SetDiscretionaryAlertsOfTypeWorked(discretionaryRequest.AgencyId, AlertType.MelbenexDiscretionaryRequestSubmitted, discretionaryRequest.Id, user);
            return _GetDiscretionaryRequestViewModel(discretionaryRequest, wapBudgetViewModel, user, true);
        }

        public DiscretionaryRequestViewModel AddDocument(int discretionaryRequestId, int documentId, WapBudgetViewModel wapBudgetViewModel, User user)
        {
            var discretionaryRequest = _GetEditableDiscretionaryRequest(discretionaryRequestId, user);
            // Single throws unless the document belongs to the request's agency and is not
            // disposed.
            var document = _context.OsDocuments.Single(d => d.DocumentId == documentId && d.AgencyId == discretionaryRequest.AgencyId && !d.Disposed);
            // A document already linked is not linked again, and nothing is saved.
            if (!_context.DiscretionaryRequestDocuments.Any(d => d.DiscretionaryRequestId == discretionaryRequestId && d.DocumentId == documentId))
            {
                _context.DiscretionaryRequestDocuments.Add(new DiscretionaryRequestDocument { DiscretionaryRequestId = discretionaryRequestId, DocumentId = document.DocumentId });
                _context.SaveChanges();
            }
            return _GetDiscretionaryRequestViewModel(discretionaryRequest, wapBudgetViewModel, user, true);
        }

        public DiscretionaryRequestViewModel RemoveDocument(int discretionaryRequestId, int documentId, WapBudgetViewModel wapBudgetViewModel, User user)
        {
            var discretionaryRequest = _GetEditableDiscretionaryRequest(discretionaryRequestId, user);
            // Removes every link between the request and the document; when there is none, nothing
            // changes.
            _context.DiscretionaryRequestDocuments.RemoveRange(_context.DiscretionaryRequestDocuments.Where(d => d.DiscretionaryRequestId == discretionaryRequestId && d.DocumentId == documentId));
            _context.SaveChanges();
            return _GetDiscretionaryRequestViewModel(discretionaryRequest, wapBudgetViewModel, user, true);
        }

        public void DisposeDiscretionaryRequest(int discretionaryRequestId, User user)
        {
            // A soft delete: the row stays, only the flag changes, and only on a request the user
            // may edit.
            _GetEditableDiscretionaryRequest(discretionaryRequestId, user).Disposed = true;
            _context.SaveChanges();
        }

        public void RestoreDiscretionaryRequest(int discretionaryRequestId, User user)
        {
            _GetEditableDiscretionaryRequest(discretionaryRequestId, user).Disposed = false;
            _context.SaveChanges();
        }

        /// <summary>
        /// Only the agency's own users change a request, and only while it is in progress or sent
        /// back, its report takes requests and (WAP) it belongs to a production plan.
        /// </summary>
        public bool DiscretionaryRequestReadonly(DiscretionaryRequest discretionaryRequest, int workTypeId, User LoggedInUser)
        {
            // Aggregate read-only users, users of other agencies and questionnaire-only copies can
            // never edit, administrators included.
            if (LoggedInUser.IsUserType(UserTypeEnum.AggregateReadonly) || LoggedInUser.AgencyId != discretionaryRequest.AgencyId || discretionaryRequest.ForQuestionnaireOnly.IsTrue()) return true;
            // Once submitted or processed a request is frozen; in progress and sent back remain
            // editable.
            if (discretionaryRequest.Status == (int)DiscretionaryRequestStatus.Submitted || discretionaryRequest.Status == (int)DiscretionaryRequestStatus.Processed) return true;
            if (workTypeId == (int)WorkTypeEnum.WAP && discretionaryRequest.ProductionPlanId == null) return true;
            // Every other test passed, so the report's AllowDiscretionaryRequests flag decides.
            return !_context.Reports.Where(r => r.ReportId == discretionaryRequest.ReportId).Select(r => r.AllowDiscretionaryRequests).Single().IsTrue();
        }

        public ReviewDiscretionaryRequestsViewModel GetReviewDiscretionaryRequestsViewModel(int reportId, int? productionPlanId, User user)
        {
            // Open to administrators and aggregate read-only users.
            if (!user.IsUserType(UserTypeEnum.SystemAdministrator) && !user.IsUserType(UserTypeEnum.AggregateReadonly)) throw new Exception("Invalid Permissions");
            // Requests are loaded into memory before building views, since each view runs its own
            // queries. They are sorted by agency short name, then request name.
            var models = _GetDiscretionaryRequests(reportId, productionPlanId).ToList().Select(d => _GetDiscretionaryRequestViewModel(d, null, user, false))
                .OrderBy(m => m.AgencyShortName).ThenBy(m => m.DiscretionaryRequest.Name).ToList();
            // The status lists leave out disposed requests, which all go to the deleted list
            // whatever their status.
            List<DiscretionaryRequestViewModel> Listed(params DiscretionaryRequestStatus[] statuses) => models.Where(m => !m.DiscretionaryRequest.Disposed && statuses.Contains((DiscretionaryRequestStatus)m.DiscretionaryRequest.Status)).ToList();
            return new ReviewDiscretionaryRequestsViewModel
            {
                SubmittedDiscretionaryRequests = Listed(DiscretionaryRequestStatus.Submitted),
                ProcessedDiscretionaryRequests = Listed(DiscretionaryRequestStatus.Processed),
                InProgressDiscretionaryRequests = Listed(DiscretionaryRequestStatus.InProgress, DiscretionaryRequestStatus.SentBack),
                DeletedDiscretionaryRequests = models.Where(m => m.DiscretionaryRequest.Disposed).ToList(),
            };
        }

        public ManageDiscretionaryQuestionsViewModel GetManageDiscretionaryQuestionsViewModel(int reportId, User user)
        {
            // Questions are read with their numbers, types and limits, and split into those in use
            // and those disposed.
            _CheckSystemAdministrator(user);
            var questions = _context.DiscretionaryRequestQuestions.Where(q => q.ReportId == reportId).OrderBy(q => q.Order).ThenBy(q => q.Id).ToList()
                .Select(q => new DiscretionaryRequestQuestionDTO
                {
                    Id = q.Id, ReportId = q.ReportId, QuestionText = q.QuestionText, QuestionNumber = q.QuestionNumber, QuestionType = q.QuestionType,
                    QuestionTypeName = ((DiscretionaryRequestQuestionType)q.QuestionType).ToString(), MaxLength = q.MaxLength, Order = q.Order, Required = q.Required, Disposed = q.Disposed.IsTrue(),
                }).ToList();
            return new ManageDiscretionaryQuestionsViewModel { Questions = questions.Where(q => !q.Disposed).ToList(), DisposedQuestions = questions.Where(q => q.Disposed).ToList() };
        }

        /// <summary>
        /// A new question (id 0) goes last. False when the text is empty or the type unknown.
        /// </summary>
        public bool SaveDiscretionaryRequestQuestion(DiscretionaryRequestQuestionDTO discretionaryRequestQuestion, User user)
        {
            _CheckSystemAdministrator(user);
            var dto = discretionaryRequestQuestion;
            // The int type must match a DiscretionaryRequestQuestionType value; nothing is saved
            // otherwise.
            if (string.IsNullOrWhiteSpace(dto.QuestionText) || !Enum.IsDefined(typeof(DiscretionaryRequestQuestionType), dto.QuestionType)) return false;
            var question = _context.DiscretionaryRequestQuestions.SingleOrDefault(q => q.Id == dto.Id);
            if (question == null)
            {
                // A new question's order is one past the highest order of the report's questions,
                // disposed ones included. With orders 1, 2 and 5 it gets 6; with none it gets 1.
                question = new DiscretionaryRequestQuestion { ReportId = dto.ReportId, Order = (_context.DiscretionaryRequestQuestions.Where(q => q.ReportId == dto.ReportId).Max(q => (int?)q.Order) ?? 0) + 1, Disposed = false };
                _context.DiscretionaryRequestQuestions.Add(question);
            }
            question.QuestionText = dto.QuestionText.Trim();
            question.QuestionNumber = dto.QuestionNumber?.Trim() ?? "";
            question.QuestionType = dto.QuestionType;
            // A null, zero or negative limit stores null, so the answer length is not checked.
            question.MaxLength = dto.MaxLength > 0 ? dto.MaxLength : null;
            question.Required = dto.Required;
            _context.SaveChanges();
            return true;
        }

        public bool SetDiscretionaryRequestQuestionDisposed(int discretionaryRequestQuestionId, bool disposed, User user)
        {
            _CheckSystemAdministrator(user);
            // Single throws for an unknown id; disposing or restoring keeps the question's order.
            _context.DiscretionaryRequestQuestions.Single(q => q.Id == discretionaryRequestQuestionId).Disposed = disposed;
            _context.SaveChanges();
            return true;
        }

        /// <summary>
        /// Swaps the question with the one before or after it among the report's questions in use;
        /// false when there is none that way.
        /// </summary>
        public bool MoveDiscretionaryRequestQuestion(int discretionaryRequestQuestionId, bool up, User user)
        {
            _CheckSystemAdministrator(user);
            // Single throws when the question does not exist.
            int reportId = _context.DiscretionaryRequestQuestions.Where(q => q.Id == discretionaryRequestQuestionId).Select(q => q.ReportId).Single();
            var questions = _context.DiscretionaryRequestQuestions.Where(q => q.ReportId == reportId && q.Disposed != true).OrderBy(q => q.Order).ThenBy(q => q.Id).ToList();
            // A disposed question is not in the list, so its index is -1 and the move returns
            // false.
            int index = questions.FindIndex(q => q.Id == discretionaryRequestQuestionId);
            int otherIndex = up ? index - 1 : index + 1;
            if (index < 0 || otherIndex < 0 || otherIndex >= questions.Count) return false;
            (questions[index], questions[otherIndex]) = (questions[otherIndex], questions[index]);
            // After the swap every question in use is renumbered from 1. For orders 1, 3 and 7,
            // moving the last one up gives A 1, C 2, B 3.
            for (int i = 0; i < questions.Count; i++) questions[i].Order = i + 1;
            _context.SaveChanges();
            return true;
        }

        public int? GetDiscretionaryRequestProductionPlanId(int discretionaryRequestId)
        {
            // Null both for an unknown request and for one with no production plan.
            return _context.DiscretionaryRequests.Where(d => d.Id == discretionaryRequestId).Select(d => d.ProductionPlanId).SingleOrDefault();
        }

        public int InsertDiscretionaryRequestForSavingAdditionalFundingBudget(int agencyId, int reportId, int productionPlanId)
        {
            var discretionaryRequest = _NewDiscretionaryRequest(agencyId, reportId, productionPlanId);
            // Saved first so the request has its Id before the budget service copies the newest
            // allocation's answers onto it.
            _context.DiscretionaryRequests.Add(discretionaryRequest);
            _context.SaveChanges();
            _wapBudgetSubmissionService.InitializeAdditionalFundingRequestWithNewestAllocationAnswers(discretionaryRequest);
            return discretionaryRequest.Id;
        }

        /// <summary>
        /// The report's agency questionnaire asks about the funds granted the year before: each
        /// request of the previous report that was granted an amount gets a copy in this report,
        /// for the questionnaire only (once). False when the report has no previous report.
        /// </summary>
        public bool InsertQuestionnaireDiscretionaryRequests(int reportId, User user)
        {
            _CheckSystemAdministrator(user);
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            if (report.PreviousReportId == null) return false;
            // A request is skipped when this report already has a questionnaire copy with the same
            // agency and name, so running again adds only what is missing.
            var copied = _context.DiscretionaryRequests.Where(d => d.ReportId == reportId && d.ForQuestionnaireOnly == true).Select(d => new { d.AgencyId, d.Name }).ToList();
            // Only processed, undisposed, ordinary requests of the previous report with a
            // processed amount above zero count as granted.
            var granted = _context.DiscretionaryRequests.Where(d => d.ReportId == report.PreviousReportId && !d.Disposed && d.ForQuestionnaireOnly != true && d.Status == (int)DiscretionaryRequestStatus.Processed && d.ProcessedAmount > 0).ToList();
            foreach (var request in granted.Where(d => !copied.Any(c => c.AgencyId == d.AgencyId && c.Name == d.Name)))
            {
                // The copy has no production plan and takes the agency's own contract number,
                // which the next lines overwrite with the original's.
                var copy = _NewDiscretionaryRequest(request.AgencyId, reportId, null);
                copy.Name = request.Name; copy.Amount = request.Amount; copy.ProcessedAmount = request.ProcessedAmount; copy.Status = request.Status; copy.ContractNumber = request.ContractNumber;
                copy.Goal1 = request.Goal1; copy.Goal2 = request.Goal2; copy.Goal3 = request.Goal3; copy.ProcessorId = request.ProcessorId; copy.ProcessDate = request.ProcessDate;
                copy.DateSubmitted = request.DateSubmitted; copy.ForQuestionnaireOnly = true;
                _context.DiscretionaryRequests.Add(copy);
            }
            _context.SaveChanges();
            return true;
        }

        /// <summary>
        /// Requests of the older form kept their needs, goals and narratives in fixed fields; each
        /// report with such requests and no questions gets questions for them, and each request
        /// the answers from its fields.
        /// </summary>
        public bool MigrateToNewDiscretionaryRequestSchema(User user)
        {
            _CheckSystemAdministrator(user);
            // Only reports with requests and no questions at all, disposed questions included, are
            // migrated; a second run finds the questions and skips them.
            var reportIds = _context.DiscretionaryRequests.Select(d => d.ReportId).Distinct().ToList()
                .Where(id => !_context.DiscretionaryRequestQuestions.Any(q => q.ReportId == id)).ToList();
            foreach (int reportId in reportIds)
            {
                // Each entry pairs a question with how its answer is built from the request and
                // its identified-need rows. Goals "A", "" and "C" give "A\nC". A need row gives
                // "need - existing program - funded program".
                var fields = new List<(string Text, DiscretionaryRequestQuestionType Type, Func<DiscretionaryRequest, List<DiscretionaryRequestAnswer>, string> Answer)>
                {
                    ("Identified needs, existing programs and funded programs", DiscretionaryRequestQuestionType.IdentifiedNeeds, (d, a) => string.Join("\n", a.Select(x => $"{x.IdentifiedNeed} - {x.ExistingProgram} - {x.FundedProgram}"))),
                    ("Goals", DiscretionaryRequestQuestionType.Goals, (d, a) => string.Join("\n", new[] { d.Goal1, d.Goal2, d.Goal3 }.Where(g => !string.IsNullOrWhiteSpace(g)))),
                    ("Community partnerships", DiscretionaryRequestQuestionType.Narrative, (d, a) => d.CommunityPartnerships),
                    ("Programs", DiscretionaryRequestQuestionType.Narrative, (d, a) => d.Programs),
                    ("Use of the funds", DiscretionaryRequestQuestionType.Narrative, (d, a) => d.FundsNarrative),
                };
                // The questions are numbered "1." to "5." in list order and are all optional.
                var questions = fields.Select((f, i) => new DiscretionaryRequestQuestion { ReportId = reportId, QuestionText = f.Text, QuestionNumber = (i + 1) + ".", QuestionType = (int)f.Type, Order = i + 1, Required = false, Disposed = false }).ToList();
                _context.DiscretionaryRequestQuestions.AddRange(questions);
                // Saved before the answers so each question has its Id.
                _context.SaveChanges();
                foreach (var request in _context.DiscretionaryRequests.Where(d => d.ReportId == reportId).ToList())
                {
                    var answers = _context.DiscretionaryRequestAnswers.Where(a => a.DiscretionaryRequestId == request.Id).OrderBy(a => a.Order).ToList();
                    for (int i = 0; i < fields.Count; i++)
                    {
                        string answer = fields[i].Answer(request, answers);
                        // A blank result adds no answer row.
                        if (!string.IsNullOrWhiteSpace(answer))
                            _context.DiscretionaryRequestNarrativeAnswers.Add(new DiscretionaryRequestNarrativeAnswer { DiscretionaryRequestId = request.Id, DiscretionaryRequestQuestionId = questions[i].Id, Answer = answer });
                    }
                }
                _context.SaveChanges();
            }
            return true;
        }

        private static void _CheckSystemAdministrator(User user)
        {
            // Every administrator-only operation calls this first; it throws instead of returning
            // false.
            if (!user.IsUserType(UserTypeEnum.SystemAdministrator)) throw new Exception("Invalid Permissions");
        }

        private static int _GetAgencyId(User user, int? agencyId)
        {
            // A null or zero id means the user's own agency. Another agency is allowed only for
            // administrators and aggregate read-only users; anyone else gets an exception.
            if (agencyId == null || agencyId == 0) return user.AgencyId;
            if (agencyId != user.AgencyId && !user.IsUserType(UserTypeEnum.SystemAdministrator) && !user.IsUserType(UserTypeEnum.AggregateReadonly))
                throw new Exception("Invalid Permissions");
            return agencyId.Value;
        }

        /// <summary>
        /// Whole dollars with group separators, so 12500 becomes "$12,500" in a culture that uses
        /// commas; null gives empty text.
        /// </summary>
        private static string _Money(int? amount) => amount == null ? "" : "$" + amount.Value.ToString("N0");

        private static string _GetRequestKind(int workTypeId) => workTypeId == (int)WorkTypeEnum.WAP ? "Additional Funding Request" : "Discretionary Request";

        /// <summary>
        /// Questionnaire-only copies are always excluded; a null plan id matches requests of any
        /// plan.
        /// </summary>
        private IQueryable<DiscretionaryRequest> _GetDiscretionaryRequests(int reportId, int? productionPlanId) =>
            _context.DiscretionaryRequests.Where(d => d.ReportId == reportId && d.ForQuestionnaireOnly != true && (productionPlanId == null || d.ProductionPlanId == productionPlanId));

        private DiscretionaryRequest _GetDiscretionaryRequest(int discretionaryRequestId, User user)
        {
            var discretionaryRequest = _context.DiscretionaryRequests.Single(d => d.Id == discretionaryRequestId);
            // Called only for its permission check; the returned id is not used.
            _GetAgencyId(user, discretionaryRequest.AgencyId);
            return discretionaryRequest;
        }

        private DiscretionaryRequest _GetEditableDiscretionaryRequest(int discretionaryRequestId, User user)
        {
            var discretionaryRequest = _GetDiscretionaryRequest(discretionaryRequestId, user);
            if (DiscretionaryRequestReadonly(discretionaryRequest, _GetWorkTypeId(discretionaryRequest), user)) throw new Exception("This request is read only");
            return discretionaryRequest;
        }

        private DiscretionaryRequest _GetReviewedDiscretionaryRequest(int discretionaryRequestId, WapBudgetViewModel wapBudgetViewModel, User user, Func<DiscretionaryRequestViewModel, bool> available, Func<DiscretionaryRequestViewModel, string> reason)
        {
            _CheckSystemAdministrator(user);
            var discretionaryRequest = _GetDiscretionaryRequest(discretionaryRequestId, user);
            var model = _GetDiscretionaryRequestViewModel(discretionaryRequest, wapBudgetViewModel, user, true);
            // The tooltip of the failed check becomes the exception message.
            if (!available(model)) throw new Exception(reason(model));
            return discretionaryRequest;
        }

        /// <summary>
        /// A request with a production plan is treated as WAP whatever its report. Otherwise the
        /// report's work type is used, and CSBG when that is null or the report is missing.
        /// </summary>
        private int _GetWorkTypeId(DiscretionaryRequest discretionaryRequest) => discretionaryRequest.ProductionPlanId != null ? (int)WorkTypeEnum.WAP
            : _context.Reports.Where(r => r.ReportId == discretionaryRequest.ReportId).Select(r => r.WorkTypeId).SingleOrDefault() ?? (int)WorkTypeEnum.CSBG;

        private bool _CanAddNewDiscretionaryRequests(Report report, int? productionPlanId, User user)
        {
            // Closed to every work type when the report does not allow requests or the user is
            // aggregate read-only.
            if (!report.AllowDiscretionaryRequests.IsTrue() || user.IsUserType(UserTypeEnum.AggregateReadonly)) return false;
            // For WAP the production plan must belong to the report and have an allocation
            // released to agencies. A null plan id matches no plan, so a WAP report refuses it.
            return report.WorkTypeId != (int)WorkTypeEnum.WAP || (_context.ProductionPlans.Any(p => p.Id == productionPlanId && p.ReportId == report.ReportId)
                && _context.WorkPlanAllocations.Any(w => w.ProductionPlanId == productionPlanId && w.ReleasedToAgencies == true));
        }

        private DiscretionaryRequest _NewDiscretionaryRequest(int agencyId, int reportId, int? productionPlanId)
        {
            // Without a plan the agency's contract number is used (Single throws for an unknown
            // agency). With a plan it is the agency's WAP contract number for that plan, or empty
            // text when there is none.
            string contractNumber = productionPlanId == null ? _context.Agencies.Where(a => a.AgencyId == agencyId).Select(a => a.ContractNumber).Single()
                : _context.AgencyWapContractNumbers.Where(c => c.AgencyId == agencyId && c.ProductionPlanId == productionPlanId).Select(c => c.ContractNumber).FirstOrDefault();
            // The new request is not added to the context; callers add it when it is to be stored.
            return new DiscretionaryRequest
            {
                ReportId = reportId, AgencyId = agencyId, ProductionPlanId = productionPlanId, Name = "", Status = (int)DiscretionaryRequestStatus.InProgress,
                Goal1 = "", Goal2 = "", Goal3 = "", CommunityPartnerships = "", Programs = "", FundsNarrative = "", AgencyComments = "", MelbenexComments = "", ContractNumber = contractNumber ?? "",
                NotExpendedExplanation = "", GoalComments = "", PilotProjectExplanation = "", SubmissionCount = 0, LastSaved = DateTime.Now,
            };
        }

        private void _AddAlert(DiscretionaryRequest discretionaryRequest, DiscretionaryRequestViewModel model, AlertType alertType, bool isProgramSpecialistAlert, string alertText, string description)
        {
            // In both texts {0} is the request kind and {1} the agency name; the description also
            // has {2}, the request name.
            string kind = _GetRequestKind(model.WorkTypeId);
            _context.Alerts.Add(new Alert
            {
                AgencyId = discretionaryRequest.AgencyId,
                AlertType = (int)alertType,
                AlertText = string.Format(alertText, kind),
                Description = string.Format(description, kind, model.AgencyName, discretionaryRequest.Name),
                CreatedDate = DateTime.Now,
                Worked = false,
                Hidden = false,
                IsProgramSpecialistAlert = isProgramSpecialistAlert,
                DiscretionaryRequestId = discretionaryRequest.Id,
                ReportId = discretionaryRequest.ReportId,
                WorkTypeId = model.WorkTypeId,
            });
        }

        /// <summary>
        /// Saves the request (a new one, id 0, for the user's own agency). With checks, nothing is
        /// saved when the name is missing, an amount is negative or an answer too long; changes are
        /// never saved to a read-only request or while masquerading. Null when nothing was saved.
        /// </summary>
        private DiscretionaryRequest _SaveDiscretionaryRequest(SaveDiscretionaryRequestDTO saveDiscretionaryRequest, User user, List<string> errorMessages, bool check)
        {
            var dto = saveDiscretionaryRequest.DiscretionaryRequest;
            // A new request takes the DTO's report; an existing one takes the report stored with
            // the request, whatever ReportId the DTO carries.
            var report = _context.Reports.Single(r => r.ReportId == (dto.Id == 0 ? dto.ReportId : _context.DiscretionaryRequests.Where(d => d.Id == dto.Id).Select(d => d.ReportId).Single()));
            // A new request always belongs to the user's own agency.
            var discretionaryRequest = dto.Id == 0 ? _NewDiscretionaryRequest(user.AgencyId, report.ReportId, dto.ProductionPlanId) : _GetDiscretionaryRequest(dto.Id, user);
            var questions = _context.DiscretionaryRequestQuestions.Where(q => q.ReportId == report.ReportId).ToList();
            var budgetItemIds = _context.BudgetItems.Where(i => i.ReportId == report.ReportId && !i.IsHeader && !i.IsTotal).Select(i => i.Id).ToList();
            // Only the first matching permission problem is reported: masquerading, then not
            // allowed to add, then read only.
            if (saveDiscretionaryRequest.IsMasquerading) errorMessages.Add("Changes cannot be saved while masquerading.");
            else if (dto.Id == 0 && !_CanAddNewDiscretionaryRequests(report, dto.ProductionPlanId, user)) errorMessages.Add($"A new {_GetRequestKind(_GetWorkTypeId(discretionaryRequest))} cannot be made for {report.Name} at this time.");
            else if (dto.Id != 0 && DiscretionaryRequestReadonly(discretionaryRequest, _GetWorkTypeId(discretionaryRequest), user)) errorMessages.Add("This request is read only.");
            // Field checks run even after a permission message, so the caller gets every problem
            // at once.
            if (check)
            {
                if (string.IsNullOrWhiteSpace(dto.Name)) errorMessages.Add("A name is required.");
                if (dto.Amount < 0) errorMessages.Add("The amount requested cannot be negative.");
                if (dto.BudgetAnswers?.Any(a => a.Answer < 0) == true) errorMessages.Add("Budget amounts cannot be negative.");
                foreach (var answer in dto.NarrativeAnswers ?? new List<DiscretionaryRequestNarrativeAnswerDTO>())
                {
                    var question = questions.FirstOrDefault(q => q.Id == answer.DiscretionaryRequestQuestionId);
                    if (question?.MaxLength != null && (answer.Answer ?? "").Length > question.MaxLength)
                        errorMessages.Add($"The answer to \"{question.QuestionText}\" is longer than {question.MaxLength} characters.");
                }
            }
            // Any message stops the save before anything is written.
            if (errorMessages.Count > 0) return null;

            if (dto.Id == 0) _context.DiscretionaryRequests.Add(discretionaryRequest);
            // Null text fields keep their stored values, but Amount is always replaced, even with
            // null.
            discretionaryRequest.Name = dto.Name?.Trim() ?? discretionaryRequest.Name;
            discretionaryRequest.Amount = dto.Amount;
            discretionaryRequest.Goal1 = dto.Goal1 ?? discretionaryRequest.Goal1;
            discretionaryRequest.Goal2 = dto.Goal2 ?? discretionaryRequest.Goal2;
            discretionaryRequest.Goal3 = dto.Goal3 ?? discretionaryRequest.Goal3;
            discretionaryRequest.AgencyComments = dto.AgencyComments ?? discretionaryRequest.AgencyComments;
            discretionaryRequest.ContractNumber = dto.ContractNumber ?? discretionaryRequest.ContractNumber;
            discretionaryRequest.LastSaved = DateTime.Now;
            discretionaryRequest.LastSavedByUserId = user.UserId;
            // This first save gives a new request its Id, which the child rows below need.
            _context.SaveChanges();
            int id = discretionaryRequest.Id;
            // A null list leaves the stored rows alone, while any list, even an empty one,
            // replaces all of them.
            if (dto.Answers != null)
            {
                _context.DiscretionaryRequestAnswers.RemoveRange(_context.DiscretionaryRequestAnswers.Where(a => a.DiscretionaryRequestId == id));
                _context.DiscretionaryRequestAnswers.AddRange(dto.Answers.Select(a => new DiscretionaryRequestAnswer { DiscretionaryRequestId = id, IdentifiedNeed = a.IdentifiedNeed ?? "", ExistingProgram = a.ExistingProgram ?? "", FundedProgram = a.FundedProgram ?? "", Order = a.Order }));
            }
            if (dto.BudgetAnswers != null)
            {
                _context.DiscretionaryRequestBudgetAnswers.RemoveRange(_context.DiscretionaryRequestBudgetAnswers.Where(a => a.DiscretionaryRequestId == id));
                // Budget answers for items that are not entry rows of the report's budget are
                // dropped.
                _context.DiscretionaryRequestBudgetAnswers.AddRange(dto.BudgetAnswers.Where(a => budgetItemIds.Contains(a.BudgetItemId))
                    .Select(a => new DiscretionaryRequestBudgetAnswer { DiscretionaryRequestId = id, BudgetItemId = a.BudgetItemId, Answer = a.Answer, OtherText = a.OtherText ?? "" }));
            }
            // Answers to questions of other reports are ignored. Each kept answer updates the
            // existing row for its question or adds one, and a null answer is stored as empty
            // text.
            foreach (var answerDTO in (dto.NarrativeAnswers ?? new List<DiscretionaryRequestNarrativeAnswerDTO>()).Where(a => questions.Any(q => q.Id == a.DiscretionaryRequestQuestionId)))
            {
                var answer = _context.DiscretionaryRequestNarrativeAnswers.FirstOrDefault(a => a.DiscretionaryRequestId == id && a.DiscretionaryRequestQuestionId == answerDTO.DiscretionaryRequestQuestionId);
                if (answer == null)
                {
                    answer = new DiscretionaryRequestNarrativeAnswer { DiscretionaryRequestId = id, DiscretionaryRequestQuestionId = answerDTO.DiscretionaryRequestQuestionId };
                    _context.DiscretionaryRequestNarrativeAnswers.Add(answer);
                }
                answer.Answer = answerDTO.Answer ?? "";
            }
            _context.SaveChanges();
            // Called for each newly created request, not only those with a production plan.
            if (dto.Id == 0) _wapBudgetSubmissionService.InitializeAdditionalFundingRequestWithNewestAllocationAnswers(discretionaryRequest);
            return discretionaryRequest;
        }

        /// <summary>
        /// The request and its state for the user; with the form, also its lists, the report's
        /// questions, the CSBG budget rows and whether it is complete: named, an amount asked
        /// for, required questions answered and a budget that totals the amount (in WAP, whose
        /// budget changes from the current allocation's by that amount).
        /// </summary>
        private DiscretionaryRequestViewModel _GetDiscretionaryRequestViewModel(DiscretionaryRequest discretionaryRequest, WapBudgetViewModel wapBudgetViewModel, User user, bool withForm)
        {
            var dr = discretionaryRequest;
            // The work type is resolved once and reused for the read-only test, the short name and
            // the specialist.
            int workTypeId = _GetWorkTypeId(dr);
            var agency = _context.Agencies.Include(a => a.Specialist).Include(a => a.WeatherizationMonitor).Single(a => a.AgencyId == dr.AgencyId);
            bool isSystemAdmin = user.IsUserType(UserTypeEnum.SystemAdministrator);
            var status = (DiscretionaryRequestStatus)dr.Status;
            var model = new DiscretionaryRequestViewModel
            {
                DiscretionaryRequest = new DiscretionaryRequestDTO
                {
                    Id = dr.Id, ReportId = dr.ReportId, ProductionPlanId = dr.ProductionPlanId, Name = dr.Name, Amount = dr.Amount, AmountDisplay = _Money(dr.Amount),
                    ProcessedAmount = dr.ProcessedAmount, ProcessedAmountDisplay = _Money(dr.ProcessedAmount), Status = dr.Status,
                    StatusText = status == DiscretionaryRequestStatus.InProgress ? "In Progress" : status == DiscretionaryRequestStatus.SentBack ? "Sent Back" : status.ToString(),
                    DateSubmittedDisplay = dr.DateSubmitted.ToShortDateString(""), Goal1 = dr.Goal1, Goal2 = dr.Goal2, Goal3 = dr.Goal3, AgencyComments = dr.AgencyComments,
                    MelbenexComments = dr.MelbenexComments, Disposed = dr.Disposed, ContractNumber = dr.ContractNumber,
                },
                WorkTypeId = workTypeId,
                Readonly = DiscretionaryRequestReadonly(dr, workTypeId, user),
                IsSubmitted = status == DiscretionaryRequestStatus.Submitted,
                IsProcessed = status == DiscretionaryRequestStatus.Processed,
                ProcessedDate = dr.ProcessDate,
                AgencyName = agency.AgencyName,
                AgencyShortName = agency.GetShortName(workTypeId),
                AgencyId = agency.AgencyId,
                LoggedInUserIsSystemAdmin = isSystemAdmin,
                ProgramSpecialistName = (workTypeId == (int)WorkTypeEnum.WAP ? agency.WeatherizationMonitor : agency.Specialist)?.GetFullName() ?? "",
                ProcessorName = _context.Users.SingleOrDefault(u => u.UserId == dr.ProcessorId)?.GetFullName() ?? "",
                ReportName = _context.Reports.Where(r => r.ReportId == dr.ReportId).Select(r => r.Name).SingleOrDefault() ?? "",
                LoggedInUserName = user.GetFullName(),
                LastSavedBy = _context.Users.SingleOrDefault(u => u.UserId == dr.LastSavedByUserId)?.GetFullName() ?? "",
                LastSaved = dr.LastSaved,
                Questions = new List<DiscretionaryRequestQuestionViewModel>(),
                BudgetItems = new List<DiscretionaryRequestBudgetItemViewModel>(),
            };
            // Only the form needs the answers, documents, questions and completeness, so the list
            // views skip these queries.
            if (withForm)
            {
                var request = model.DiscretionaryRequest;
                request.Documents = _context.DiscretionaryRequestDocuments.Where(d => d.DiscretionaryRequestId == dr.Id).Join(_context.OsDocuments, r => r.DocumentId, d => d.DocumentId,
                    (r, d) => new DiscretionaryRequestDocumentDTO { DiscretionaryRequestId = r.DiscretionaryRequestId, DocumentId = d.DocumentId, Filename = d.Filename }).ToList();
                request.Answers = _context.DiscretionaryRequestAnswers.Where(a => a.DiscretionaryRequestId == dr.Id).OrderBy(a => a.Order)
                    .Select(a => new DiscretionaryRequestAnswerDTO { DiscretionaryRequestId = a.DiscretionaryRequestId, IdentifiedNeed = a.IdentifiedNeed, ExistingProgram = a.ExistingProgram, FundedProgram = a.FundedProgram, Order = a.Order }).ToList();
                request.NarrativeAnswers = _context.DiscretionaryRequestNarrativeAnswers.Where(a => a.DiscretionaryRequestId == dr.Id)
                    .Select(a => new DiscretionaryRequestNarrativeAnswerDTO { DiscretionaryRequestQuestionId = a.DiscretionaryRequestQuestionId, Answer = a.Answer }).ToList();
                var budgetAnswers = _context.DiscretionaryRequestBudgetAnswers.Where(a => a.DiscretionaryRequestId == dr.Id).ToList();
                var questions = _context.DiscretionaryRequestQuestions.Where(q => q.ReportId == dr.ReportId && q.Disposed != true).OrderBy(q => q.Order).ThenBy(q => q.Id).ToList();
                model.Questions = questions.Select(q => new DiscretionaryRequestQuestionViewModel
                {
                    DiscretionaryRequestQuestionId = q.Id, QuestionText = q.QuestionText, QuestionNumber = q.QuestionNumber, QuestionType = q.QuestionType, MaxLength = q.MaxLength, Required = q.Required,
                    QuestionDisplayText = string.IsNullOrWhiteSpace(q.QuestionNumber) ? q.QuestionText : q.QuestionNumber + " " + q.QuestionText,
                }).ToList();
                request.BudgetAnswers = new List<DiscretionaryRequestBudgetAnswerDTO>();
                // Budget rows are built only for requests without a production plan; WAP budgets
                // come through wapBudgetViewModel.
                if (dr.ProductionPlanId == null) model.BudgetItems = _GetBudgetItemViewModels(dr.ReportId, budgetAnswers, request);
                var finalTotal = model.BudgetItems.LastOrDefault(i => i.IsFinalTotal);
                // For WAP, the budget total minus the current allocation's total must equal the
                // amount, and a missing budget model never matches. Otherwise the last final-total
                // row is used, or, without one, the sum of the stored answers. An amount of 10,000
                // against entries of 6,000 and 4,000 matches. A null amount counts as 0.
                model.FinalTotalMatchesAmount = dr.ProductionPlanId != null
                    ? wapBudgetViewModel != null && wapBudgetViewModel.BudgetTotal - wapBudgetViewModel.CurrentBudgetAllocationTotal == (dr.Amount ?? 0)
                    : (finalTotal?.Total ?? budgetAnswers.Sum(a => a.Answer)) == (dr.Amount ?? 0);
                // A null amount fails the test against zero. A required question needs a non-blank
                // stored answer; optional questions are not checked.
                bool complete = !string.IsNullOrWhiteSpace(dr.Name) && dr.Amount > 0 && model.FinalTotalMatchesAmount
                    && questions.Where(q => q.Required).All(q => request.NarrativeAnswers.Any(a => a.DiscretionaryRequestQuestionId == q.Id && !string.IsNullOrWhiteSpace(a.Answer)));
                bool canSubmit = user.IsUserType(UserTypeEnum.ExecutiveDirector) || user.DiscretionaryRequestSubmissionDelegation.IsTrue();
                // An unsaved request (Id 0) cannot be submitted, and only an executive director or
                // a user with submission delegation may submit.
                model.SubmissionAvailable = !model.Readonly && dr.Id != 0 && canSubmit && complete && (status == DiscretionaryRequestStatus.InProgress || status == DiscretionaryRequestStatus.SentBack);
            }
            // These flags are set even without the form, but FinalTotalMatchesAmount is computed
            // only with it; process and deny build their check with the form.
            model.DenyFundingAvailable = isSystemAdmin && status == DiscretionaryRequestStatus.Submitted && !dr.Disposed;
            model.DenyFundingTooltip = model.DenyFundingAvailable ? "" : "Only a submitted request can be denied.";
            model.ProcessAvailable = model.DenyFundingAvailable && model.FinalTotalMatchesAmount;
            // A request that cannot be denied gets the status reason; otherwise the budget
            // mismatch is the only reason left.
            model.ProcessTooltip = model.ProcessAvailable ? "" : !model.DenyFundingAvailable ? "Only a submitted request can be processed." : "The budget total does not match the amount requested.";
            return model;
        }

        /// <summary>
        /// The report's budget rows but those for the work plan only. A total row adds up the
        /// entry rows back to the header of its level; the last row, when a total, adds up every
        /// entry row. An "Other" row's answer is marked when it has an amount but no description,
        /// or a description but no amount.
        /// </summary>
        private List<DiscretionaryRequestBudgetItemViewModel> _GetBudgetItemViewModels(int reportId, List<DiscretionaryRequestBudgetAnswer> budgetAnswers, DiscretionaryRequestDTO request)
        {
            // Rows follow the items' Order. Items for the work plan only are left out, so they
            // never show or add to totals.
            var items = _context.BudgetItems.Where(i => i.ReportId == reportId && i.WorkPlanOnly != true).OrderBy(i => i.Order).ToList();
            var rows = new List<DiscretionaryRequestBudgetItemViewModel>();
            foreach (var item in items)
            {
                // Only the last item, when it is a total, is the final total; comparing items is
                // by reference to items.Last().
                var row = new DiscretionaryRequestBudgetItemViewModel { Id = item.Id, Text = item.Text, EsaText = item.EsaText, EsaCssClass = item.EsaCssClassName, FormLevel = item.FormLevel, IsHeader = item.IsHeader, IsTotal = item.IsTotal, IsFinalTotal = item.IsTotal && item == items.Last() };
                if (item.IsTotal)
                {
                    // Walks back through the rows added so far. A section total stops at the
                    // nearest header of its level or higher, so a level-2 subtotal sums only its
                    // own entries.
                    var totalled = rows.AsEnumerable().Reverse();
                    if (!row.IsFinalTotal) totalled = totalled.TakeWhile(r => !(r.IsHeader && r.FormLevel <= item.FormLevel));
                    // Headers and earlier totals are skipped, so subtotals are not counted twice.
                    // Header A, entries 100 and 50, then a total gives 150.
                    row.Total = totalled.Where(r => !r.IsHeader && !r.IsTotal).Sum(r => r.Total);
                }
                else if (!item.IsHeader)
                {
                    // The first stored answer for the item is used. With none the row counts 0 and
                    // no answer DTO is added.
                    var answer = budgetAnswers.FirstOrDefault(a => a.BudgetItemId == item.Id);
                    row.Total = answer?.Answer ?? 0;
                    // Any item whose text starts with "Other", in any letter case, gets the
                    // description checks.
                    bool isOther = item.Text.StartsWith("Other", StringComparison.OrdinalIgnoreCase);
                    if (answer != null)
                        request.BudgetAnswers.Add(new DiscretionaryRequestBudgetAnswerDTO
                        {
                            BudgetItemId = item.Id, DiscretionaryRequestId = answer.DiscretionaryRequestId, Answer = answer.Answer, OtherText = answer.OtherText,
                            MissingOtherText = isOther && answer.Answer != 0 && string.IsNullOrWhiteSpace(answer.OtherText), MissingAmount = isOther && answer.Answer == 0 && !string.IsNullOrWhiteSpace(answer.OtherText),
                        });
                }
                rows.Add(row);
            }
            return rows;
        }
    }
}

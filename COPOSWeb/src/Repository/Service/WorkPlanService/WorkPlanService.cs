/*
 * Keeps an agency's CSBG work plan for a report in four sections, with one WorkPlanSubmission row
 * carrying the plan's status, the complete flag of each section and the reviewer's comments on
 * each section. Getters resolve the user, settle the agency through _GetPermittedAgencyId, and
 * build a view model whose read-only flag, status and send-back model come from shared helpers.
 * Edits call _StartEdit first. It refuses read-only plans, creates the submission or moves it to
 * In Progress, and clears that section's complete flag. A section's Save method then validates the
 * stored data and sets the flag. Submitting needs all four flags, after which an administrator
 * comments, sends the plan back (clearing the flags of the sections sent back) or processes it,
 * and alerts mark each step. The remaining administrator methods repair submissions and maintain
 * budget items and action plan questions.
 */
using COPOSWeb.Enums;
using COPOSWeb.ExtensionMethods;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.WorkPlan;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.WorkPlanService
{
    /// <summary>
    /// The CSBG work plan of an agency for a report: four sections (community action plan, budget,
    /// enrollment goals, subcontractors) that the agency fills in and saves, then submits; an
    /// administrator comments on sections, sends the plan back or processes it.
    /// </summary>
    public class WorkPlanService : IWorkPlanService, IDisposable
    {
        /// <summary>
        /// Owned by this service: Dispose disposes it.
        /// </summary>
        private readonly COPOSWebContext _context;
        /// <summary>
        /// Used after SaveChanges to mark earlier alerts of a type as worked.
        /// </summary>
        private readonly IAlertService _alertService;

        public WorkPlanService(COPOSWebContext context, IAlertService alertService)
        {
            _context = context;
            _alertService = alertService;
        }

        public void Dispose()
        {
            _context.Dispose();
        }

        /// <summary>
        /// A work plan section: its name, comments field and complete flag on the submission.
        /// </summary>
        private class _Section
        {
            /// <summary>
            /// Shown in the list of incomplete sections and in the send-back message.
            /// </summary>
            public string Name;
            /// <summary>
            /// Read and written by the review code, which handles the four sections alike through
            /// these accessors.
            /// </summary>
            public Func<WorkPlanSubmission, string> GetComments;
            public Action<WorkPlanSubmission, string> SetComments;
            /// <summary>
            /// Read by _GetStatus, and written by edits (false), saves (the validation result) and
            /// send-backs (false).
            /// </summary>
            public Func<WorkPlanSubmission, bool> GetComplete;
            public Action<WorkPlanSubmission, bool> SetComplete;
        }

        private static readonly _Section _CommunityActionPlanSection = new _Section { Name = "Community Action Plan", GetComments = s => s.CommunityActionPlanComments, SetComments = (s, v) => s.CommunityActionPlanComments = v, GetComplete = s => s.CommunityActionPlanComplete, SetComplete = (s, v) => s.CommunityActionPlanComplete = v };
        private static readonly _Section _BudgetSection = new _Section { Name = "Budget", GetComments = s => s.BudgetComments, SetComments = (s, v) => s.BudgetComments = v, GetComplete = s => s.BudgetComplete, SetComplete = (s, v) => s.BudgetComplete = v };
        private static readonly _Section _EnrollmentGoalsSection = new _Section { Name = "Enrollment Goals", GetComments = s => s.EnrollmentGoalsComments, SetComments = (s, v) => s.EnrollmentGoalsComments = v, GetComplete = s => s.EnrollmentGoalsComplete, SetComplete = (s, v) => s.EnrollmentGoalsComplete = v };
        private static readonly _Section _SubContractorsSection = new _Section { Name = "Subcontractors", GetComments = s => s.SubContractorComments, SetComments = (s, v) => s.SubContractorComments = v, GetComplete = s => s.SubContractorsComplete, SetComplete = (s, v) => s.SubContractorsComplete = v };
        /// <summary>
        /// This order is the order of the names in the incomplete-sections message and in the
        /// send-back result.
        /// </summary>
        private static readonly _Section[] _Sections = { _CommunityActionPlanSection, _BudgetSection, _EnrollmentGoalsSection, _SubContractorsSection };

        #region users, permissions and the submission

        /// <summary>
        /// Throws instead of returning null, so every caller can use the user directly.
        /// </summary>
        private User _GetLoggedInUser(Guid userLoginGuid)
        {
            var loggedInUser = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            if (loggedInUser == null) throw new Exception("User Not Found");
            return loggedInUser;
        }

        private static bool _IsSystemAdmin(User user) => user.IsUserType(UserTypeEnum.SystemAdministrator);

        /// <summary>
        /// Throws "Invalid Permissions" for any user who is not a system administrator, before the
        /// caller touches data.
        /// </summary>
        private User _GetSystemAdmin(Guid userLoginGuid)
        {
            User loggedInUser = _GetLoggedInUser(userLoginGuid);
            if (!_IsSystemAdmin(loggedInUser)) throw new Exception("Invalid Permissions");
            return loggedInUser;
        }

        /// <summary>
        /// A null agency is the user's own. A system administrator may see any agency's plan; others
        /// only their own, and a plain user only with work plan read or write access.
        /// </summary>
        private int _GetPermittedAgencyId(int? agencyId, User user)
        {
            // Administrators return here with any agency. Anyone else asking for another agency
            // throws. A plain User also needs read or write access, and IsTrue treats a null flag
            // as false. Other user types, such as local administrators, pass for their own agency.
            int id = agencyId ?? user.AgencyId;
            if (_IsSystemAdmin(user)) return id;
            if (id != user.AgencyId || (user.IsUserType(UserTypeEnum.User) && !user.WorkPlanReadAccess.IsTrue() && !user.WorkPlanWriteAccess.IsTrue()))
                throw new Exception("Invalid Permissions");
            return id;
        }

        /// <summary>
        /// Write access comes from being a system administrator, local administrator or executive
        /// director, or a plain User with the write flag.
        /// </summary>
        private static bool _HasWriteAccess(User user) =>
            user.IsUserType(UserTypeEnum.SystemAdministrator) || user.IsUserType(UserTypeEnum.LocalAdministrator) || user.IsUserType(UserTypeEnum.ExecutiveDirector)
            || (user.IsUserType(UserTypeEnum.User) && user.WorkPlanWriteAccess.IsTrue());

        /// <summary>
        /// Submitting needs one of those three types or the delegation flag, and the delegation
        /// flag is not limited to plain Users.
        /// </summary>
        private static bool _HasSubmitPermissions(User user) =>
            user.IsUserType(UserTypeEnum.SystemAdministrator) || user.IsUserType(UserTypeEnum.LocalAdministrator) || user.IsUserType(UserTypeEnum.ExecutiveDirector)
            || user.WorkPlanSubmissionDelegation.IsTrue();

        private bool _ContractExpired(int agencyId, int reportId)
        {
            // The latest contract by id; a missing contract or end date makes the lifted
            // comparison false, so the plan counts as not expired.
            var contract = _context.WorkPlanContractInfos.Where(c => c.AgencyId == agencyId && c.ReportId == reportId).OrderByDescending(c => c.Id).FirstOrDefault();
            return contract?.ContractEndDate < DateTime.Now;
        }

        /// <summary>
        /// Only the agency's own users with write access edit its plan, and only while it is neither
        /// submitted nor processed and its contract has not expired.
        /// </summary>
        private bool _IsReadonly(User user, int agencyId, int reportId, WorkPlanSubmission submission) =>
            user.AgencyId != agencyId || !_HasWriteAccess(user)
            || submission.Status == (int)WorkPlanStatus.Submitted || submission.Status == (int)WorkPlanStatus.Processed
            || _ContractExpired(agencyId, reportId);

        /// <summary>
        /// Returns the stored submission, or an unsaved NotStarted one with default flags, so pages
        /// can be read without inserting a row.
        /// </summary>
        private WorkPlanSubmission _GetSubmissionOrNew(int agencyId, int reportId) =>
            GetWorkPlanSubmission(agencyId, reportId, false) ?? new WorkPlanSubmission { AgencyId = agencyId, ReportId = reportId, Status = (int)WorkPlanStatus.NotStarted };

        /// <summary>
        /// Every write to a section goes to the user's own agency's plan; the section must be saved
        /// again after it.
        /// </summary>
        private WorkPlanSubmission _StartEdit(User user, int reportId, _Section section)
        {
            // The read-only check runs on the stored or unsaved submission first, so nothing is
            // inserted for a plan that cannot be edited. The call below then inserts and saves the
            // row if it is missing.
            if (_IsReadonly(user, user.AgencyId, reportId, _GetSubmissionOrNew(user.AgencyId, reportId))) throw new Exception("The Work Plan is read-only");
            var submission = GetWorkPlanSubmission(user.AgencyId, reportId, true);
            // The first edit moves Not Started to In Progress; a Sent Back plan keeps its status
            // while being edited.
            if (submission.Status == (int)WorkPlanStatus.NotStarted) submission.Status = (int)WorkPlanStatus.InProgress;
            // With a section, the edit leaves that section incomplete; with null (document links
            // and _Save), the flags are left as they are.
            section?.SetComplete(submission, false);
            return submission;
        }

        /// <summary>
        /// Single throws for an unknown report; a report without a start date gives year 0.
        /// </summary>
        private int _GetReportYear(int reportId) => _context.Reports.Where(r => r.ReportId == reportId).Select(r => r.StartDate).Single()?.Year ?? 0;

        /// <summary>
        /// Released allocations in which the agency has an amount, ordered by allocation id. This
        /// order sets the budget columns, and its last entry is the allocation a new submission
        /// records. The allocation is included for its title and report.
        /// </summary>
        private List<WorkPlanAllocationAgencyAmount> _GetAgencyAllocations(int reportId, int agencyId) => _context.WorkPlanAllocationAgencyAmounts
            .Include(a => a.WorkPlanAllocation)
            .Where(a => a.AgencyId == agencyId && a.WorkPlanAllocation.ReportId == reportId && a.WorkPlanAllocation.ReleasedToAgencies == true)
            .OrderBy(a => a.WorkPlanAllocationId).ToList();

        public WorkPlanSubmission GetWorkPlanSubmission(int agencyId, int reportId, bool insertIfNotFound)
        {
            // The latest row by id is the plan, so older duplicates are ignored here
            // (FixWorkPlanSubmissions removes them).
            var submission = _context.WorkPlanSubmissions.Where(s => s.AgencyId == agencyId && s.ReportId == reportId).OrderByDescending(s => s.Id).FirstOrDefault();
            if (submission == null && insertIfNotFound)
            {
                // Created Not Started and saved at once; WorkPlanAllocationId is the last released
                // allocation of the agency, or null when there is none.
                submission = new WorkPlanSubmission
                {
                    AgencyId = agencyId,
                    ReportId = reportId,
                    Status = (int)WorkPlanStatus.NotStarted,
                    DateCreated = DateTime.Now,
                    WorkPlanAllocationId = _GetAgencyAllocations(reportId, agencyId).LastOrDefault()?.WorkPlanAllocationId,
                };
                _context.WorkPlanSubmissions.Add(submission);
                _context.SaveChanges();
            }
            return submission;
        }

        private WorkPlanStatusViewModel _GetStatus(User user, int agencyId, int reportId, WorkPlanSubmission submission)
        {
            var model = new WorkPlanStatusViewModel
            {
                CommunityActionPlanComplete = submission.CommunityActionPlanComplete,
                BudgetComplete = submission.BudgetComplete,
                EnrollmentGoalsComplete = submission.EnrollmentGoalsComplete,
                SubContractorsComplete = submission.SubContractorsComplete,
                HasSubmitPermissions = user.AgencyId == agencyId && _HasSubmitPermissions(user),
                IncompleteSections = _Sections.Where(s => !s.GetComplete(submission)).Select(s => s.Name).ToList(),
            };
            // Checked in this order, and the first match is the reason shown. For example, with
            // sections incomplete and no submit permission, the incomplete sections are reported.
            if (submission.Status == (int)WorkPlanStatus.Submitted)
                model.SubmissionUnavailableReason = "The Work Plan has been submitted and is awaiting review.";
            else if (submission.Status == (int)WorkPlanStatus.Processed)
                model.SubmissionUnavailableReason = "The Work Plan has been processed.";
            else if (_ContractExpired(agencyId, reportId))
                model.SubmissionUnavailableReason = "The contract for this Work Plan has expired.";
            else if (model.IncompleteSections.Count > 0)
                model.SubmissionUnavailableReason = "The following sections are incomplete: " + string.Join(", ", model.IncompleteSections) + ".";
            else if (!model.HasSubmitPermissions)
                model.SubmissionUnavailableReason = "You do not have permission to submit the Work Plan.";
            // Submission is available exactly when no reason was set.
            model.SubmissionAvailable = model.SubmissionUnavailableReason == null;
            return model;
        }

        /// <summary>
        /// A sent-back plan needs comments on at least one section, unless every section is sent back.
        /// </summary>
        private static WorkPlanSendBackViewModel _GetSendBackModel(User user, WorkPlanSubmission submission, _Section section)
        {
            // Review actions apply only to an administrator looking at a plan that is in the
            // Submitted state.
            bool canReview = _IsSystemAdmin(user) && submission.Status == (int)WorkPlanStatus.Submitted;
            return new WorkPlanSendBackViewModel
            {
                Comments = section.GetComments(submission),
                SystemAdmin = _IsSystemAdmin(user),
                CanSendBack = canReview,
                CanProcess = canReview,
                SendBackButtonDisabled = submission.AllSectionsSentBack != true && _Sections.All(s => string.IsNullOrWhiteSpace(s.GetComments(submission))),
                AllSectionsSentBack = submission.AllSectionsSentBack == true,
            };
        }

        private SaveWorkPlanViewModel _Save(int reportId, Guid userLoginGuid, _Section section, Func<User, List<string>> validate)
        {
            User user = _GetLoggedInUser(userLoginGuid);
            // Passing a null section lets the validation below set the flag itself. Saving also
            // creates the submission, and it throws for a read-only plan.
            var submission = _StartEdit(user, reportId, null);
            // Validation reads the stored data through the section's view model getter for the
            // user's own agency.
            var messages = validate(user);
            // The flag is stored even when validation fails, so a failed save leaves the section
            // incomplete.
            section.SetComplete(submission, messages.Count == 0);
            _context.SaveChanges();
            return new SaveWorkPlanViewModel { IsValid = messages.Count == 0, Messages = messages };
        }

        #endregion

        #region community action plan

        public CommunityActionPlanViewModel GetCommunityActionPlanViewModel(int reportId, int? agencyId, Guid userLoginGuid)
        {
            User user = _GetLoggedInUser(userLoginGuid);
            // The agency id is settled and checked before any section data is read.
            return _GetCommunityActionPlanViewModel(reportId, _GetPermittedAgencyId(agencyId, user), user);
        }

        /// <summary>
        /// The needs and programs rows in order, with one empty row after them for a new entry.
        /// </summary>
        private CommunityActionPlanViewModel _GetCommunityActionPlanViewModel(int reportId, int agencyId, User user)
        {
            var submission = _GetSubmissionOrNew(agencyId, reportId);
            // The latest contract row by id, the same choice _ContractExpired makes.
            var contract = _context.WorkPlanContractInfos.Where(c => c.AgencyId == agencyId && c.ReportId == reportId).OrderByDescending(c => c.Id).FirstOrDefault();
            var answers = _context.CommunityActionPlanAnswers.Where(a => a.AgencyId == agencyId && a.ReportId == reportId).OrderBy(a => a.Order)
                .Select(a => new CommunityActionPlanAnswerViewModel { AgencyId = a.AgencyId, ReportId = a.ReportId, IdentifiedNeed = a.IdentifiedNeed, ExistingProgram = a.ExistingProgram, FundedProgram = a.FundedProgram, Order = a.Order })
                .ToList();
            // The empty row takes the next order after the highest one. For example, rows ordered
            // 1, 2 and 5 get a new row 6, and no rows gives 1.
            answers.Add(new CommunityActionPlanAnswerViewModel { AgencyId = agencyId, ReportId = reportId, Order = answers.Count == 0 ? 1 : answers.Max(a => a.Order) + 1 });
            // Left as a query so that it is composed into the question projection below; a
            // question without an answer gets a null Answer.
            var questionAnswers = _context.CommunityActionPlanQuestionAnswers.Where(a => a.AgencyId == agencyId);
            var questions = _context.CommunityActionPlanQuestions.Where(q => q.ReportId == reportId).OrderBy(q => q.Order)
                .Select(q => new CommunityActionPlanQuestionViewModel { Id = q.Id, Text = q.Text, CharacterLimit = q.CharacterLimit, Answer = questionAnswers.Where(a => a.CommunityActionPlanQuestionId == q.Id).Select(a => a.Answer).FirstOrDefault() })
                .ToList();
            return new CommunityActionPlanViewModel
            {
                Answers = answers,
                Questions = questions,
                ContractNumber = contract?.ContractNumber,
                ContractStartDate = contract?.ContractStartDate,
                ContractExpired = contract?.ContractEndDate < DateTime.Now,
                Readonly = _IsReadonly(user, agencyId, reportId, submission),
                WorkPlanSendBackModel = _GetSendBackModel(user, submission, _CommunityActionPlanSection),
                ReportYear = _GetReportYear(reportId),
                Status = _GetStatus(user, agencyId, reportId, submission),
            };
        }

        /// <summary>
        /// A row with a program needs its identified need, and a need its existing program; at least
        /// one need is required, and every question an answer within its character limit.
        /// </summary>
        private static List<string> _ValidateCommunityActionPlan(CommunityActionPlanViewModel model)
        {
            var messages = new List<string>();
            foreach (var answer in model.Answers)
            {
                // Completely blank rows, including the trailing new row, raise no message; the
                // funded program itself is optional.
                bool hasNeed = !string.IsNullOrWhiteSpace(answer.IdentifiedNeed);
                if (!hasNeed && (!string.IsNullOrWhiteSpace(answer.ExistingProgram) || !string.IsNullOrWhiteSpace(answer.FundedProgram)))
                    messages.Add($"Row {answer.Order}: an Identified Need is required.");
                else if (hasNeed && string.IsNullOrWhiteSpace(answer.ExistingProgram))
                    messages.Add($"Row {answer.Order}: an Existing Program is required.");
            }
            // At least one row across the whole plan must have a need.
            if (!model.Answers.Any(a => !string.IsNullOrWhiteSpace(a.IdentifiedNeed)))
                messages.Add("At least one Identified Need is required.");
            foreach (var question in model.Questions)
            {
                if (string.IsNullOrWhiteSpace(question.Answer))
                    messages.Add($"An answer is required for: {question.Text}");
                else if (question.Answer.Length > question.CharacterLimit)
                    messages.Add($"The answer to \"{question.Text}\" is longer than {question.CharacterLimit} characters.");
            }
            return messages;
        }

        public CommunityActionPlanViewModel UpdateCommunityActionPlanAnswer(UpdateCommunityActionPlanAnswerDTO updateCommunityActionPlanAnswer, Guid userLoginGuid)
        {
            User user = _GetLoggedInUser(userLoginGuid);
            var dto = updateCommunityActionPlanAnswer;
            // The section is marked incomplete before the row changes, and a read-only plan throws
            // before anything is written.
            _StartEdit(user, dto.ReportId, _CommunityActionPlanSection);
            // Rows are identified by agency, report and Order, so the Order sent by the client
            // chooses the row.
            var answer = _context.CommunityActionPlanAnswers.FirstOrDefault(a => a.AgencyId == user.AgencyId && a.ReportId == dto.ReportId && a.Order == dto.Order);
            // A row emptied of all its text is removed.
            if (string.IsNullOrWhiteSpace(dto.IdentifiedNeed) && string.IsNullOrWhiteSpace(dto.ExistingProgram) && string.IsNullOrWhiteSpace(dto.FundedProgram))
            {
                // Emptying a row that was never stored changes nothing.
                if (answer != null) _context.CommunityActionPlanAnswers.Remove(answer);
            }
            else
            {
                if (answer == null)
                {
                    answer = new CommunityActionPlanAnswer { AgencyId = user.AgencyId, ReportId = dto.ReportId, Order = dto.Order };
                    _context.CommunityActionPlanAnswers.Add(answer);
                }
                // Need and existing program are stored as "" instead of null; the funded program
                // is stored as sent.
                answer.IdentifiedNeed = dto.IdentifiedNeed ?? "";
                answer.ExistingProgram = dto.ExistingProgram ?? "";
                answer.FundedProgram = dto.FundedProgram;
                answer.TimeStamp = DateTime.Now;
                answer.UserId = user.UserId;
            }
            _context.SaveChanges();
            // The returned view again ends with one empty row after the last stored row.
            return _GetCommunityActionPlanViewModel(dto.ReportId, user.AgencyId, user);
        }

        public CommunityActionPlanViewModel UpdateCommunityActionPlanQuestionAnswer(UpdateCommunityActionPlanQuestionAnswerDTO updateCommunityActionPlanQuestionAnswer, Guid userLoginGuid)
        {
            User user = _GetLoggedInUser(userLoginGuid);
            var dto = updateCommunityActionPlanQuestionAnswer;
            // Single throws for an unknown question; the question also supplies the report.
            var question = _context.CommunityActionPlanQuestions.Single(q => q.Id == dto.CommunityActionPlanQuestionId);
            // Checked before anything changes; a null answer passes and is stored as "", and a
            // null limit skips the check.
            if (dto.Answer?.Length > question.CharacterLimit) throw new Exception($"The answer is longer than {question.CharacterLimit} characters");
            _StartEdit(user, question.ReportId, _CommunityActionPlanSection);
            // One answer row per agency and question, created on the first answer.
            var answer = _context.CommunityActionPlanQuestionAnswers.FirstOrDefault(a => a.AgencyId == user.AgencyId && a.CommunityActionPlanQuestionId == question.Id);
            if (answer == null)
            {
                answer = new CommunityActionPlanQuestionAnswer { AgencyId = user.AgencyId, CommunityActionPlanQuestionId = question.Id };
                _context.CommunityActionPlanQuestionAnswers.Add(answer);
            }
            answer.Answer = dto.Answer ?? "";
            _context.SaveChanges();
            return _GetCommunityActionPlanViewModel(question.ReportId, user.AgencyId, user);
        }

        public SaveWorkPlanViewModel SaveCommunityActionPlan(int reportId, Guid userLoginGuid)
        {
            // Validates the user's own agency's stored plan, so the result reflects what was saved
            // and not the client's screen.
            var result = _Save(reportId, userLoginGuid, _CommunityActionPlanSection, user => _ValidateCommunityActionPlan(_GetCommunityActionPlanViewModel(reportId, user.AgencyId, user)));
            // Looked up again because _Save does not return its user.
            User user = _GetLoggedInUser(userLoginGuid);
            // Built after the save, so its status already shows the section's new complete flag.
            result.CommunityActionPlanViewModel = _GetCommunityActionPlanViewModel(reportId, user.AgencyId, user);
            return result;
        }

        public CommunityActionPlanDocumentsViewModel GetCommunityActionPlanDocumentsViewModel(int reportId, int? agencyId, Guid userLoginGuid)
        {
            User user = _GetLoggedInUser(userLoginGuid);
            // The agency id is settled and checked before any documents are read.
            return _GetCommunityActionPlanDocumentsViewModel(reportId, _GetPermittedAgencyId(agencyId, user), user);
        }

        /// <summary>
        /// The agency's documents to choose from, and those attached to this plan.
        /// </summary>
        private CommunityActionPlanDocumentsViewModel _GetCommunityActionPlanDocumentsViewModel(int reportId, int agencyId, User user)
        {
            // The agency's documents that are not disposed and are not of the WAP work type.
            var documents = _context.OsDocuments.Where(d => d.AgencyId == agencyId && !d.Disposed && d.WorkTypeId != (int)WorkTypeEnum.WAP).ToList();
            // The document ids linked to this plan, used below to mark the documents already
            // attached.
            var associatedIds = _context.CommunityActionPlanDocuments.Where(d => d.AgencyId == agencyId && d.ReportId == reportId).Select(d => d.DocumentId).ToList();
            Func<OsDocument, CommunityActionPlanDocumentViewModel> toViewModel = d => new CommunityActionPlanDocumentViewModel { DocumentId = d.DocumentId, Filename = d.Filename, DocumentTypeId = d.DocumentTypeId };
            return new CommunityActionPlanDocumentsViewModel
            {
                DocumentsByName = documents.OrderBy(d => d.Filename).Select(toViewModel).ToList(),
                DocumentsByDate = documents.OrderByDescending(d => d.UploadDate).Select(toViewModel).ToList(),
                AssociatedDocuments = documents.Where(d => associatedIds.Contains(d.DocumentId)).OrderBy(d => d.Filename).Select(toViewModel).ToList(),
                DocumentTypes = _context.OsDocumentTypes.OrderBy(t => t.Text).Select(t => new CommunityActionPlanDocumentTypeViewModel { DocumentTypeId = t.Id, DocumentTypeName = t.Text }).ToList(),
                WorkPlanReadonly = _IsReadonly(user, agencyId, reportId, _GetSubmissionOrNew(agencyId, reportId)),
            };
        }

        public CommunityActionPlanDocumentsViewModel AddCommunityActionPlanDocument(int documentId, int reportId, Guid userLoginGuid)
        {
            User user = _GetLoggedInUser(userLoginGuid);
            var document = _context.OsDocuments.Single(d => d.DocumentId == documentId);
            // An agency may attach only its own documents that are not disposed.
            if (document.AgencyId != user.AgencyId || document.Disposed) throw new Exception("Invalid Permissions");
            // Attaching needs an editable plan but does not mark any section incomplete.
            _StartEdit(user, reportId, null);
            // A document already linked is not linked twice.
            if (!_context.CommunityActionPlanDocuments.Any(d => d.AgencyId == user.AgencyId && d.ReportId == reportId && d.DocumentId == documentId))
                _context.CommunityActionPlanDocuments.Add(new CommunityActionPlanDocument { AgencyId = user.AgencyId, ReportId = reportId, DocumentId = documentId });
            _context.SaveChanges();
            return _GetCommunityActionPlanDocumentsViewModel(reportId, user.AgencyId, user);
        }

        public CommunityActionPlanDocumentsViewModel RemoveCommunityActionPlanDocument(int documentId, int reportId, Guid userLoginGuid)
        {
            User user = _GetLoggedInUser(userLoginGuid);
            _StartEdit(user, reportId, null);
            // Removes every matching link; a document that is not linked is a no-op.
            _context.CommunityActionPlanDocuments.RemoveRange(_context.CommunityActionPlanDocuments.Where(d => d.AgencyId == user.AgencyId && d.ReportId == reportId && d.DocumentId == documentId));
            _context.SaveChanges();
            return _GetCommunityActionPlanDocumentsViewModel(reportId, user.AgencyId, user);
        }

        #endregion

        #region budget

        public BudgetViewModel GetBudgetViewModel(int reportId, int? agencyId, Guid userLoginGuid)
        {
            User user = _GetLoggedInUser(userLoginGuid);
            // The agency id is settled and checked before the budget is built.
            return _GetBudgetViewModel(reportId, _GetPermittedAgencyId(agencyId, user), user);
        }

        private BudgetViewModel _GetBudgetViewModel(int reportId, int agencyId, User user)
        {
            var submission = _GetSubmissionOrNew(agencyId, reportId);
            bool isReadonly = _IsReadonly(user, agencyId, reportId, submission);
            // The budget's columns are the released allocations in which the agency has an amount.
            var allocations = _GetAgencyAllocations(reportId, agencyId);
            var allocationIds = allocations.Select(a => a.WorkPlanAllocationId).ToList();
            var items = _context.BudgetItems.Where(i => i.ReportId == reportId).OrderBy(i => i.Order).ToList();
            // Only answers under those allocations are read, so answers under allocations no
            // longer released are not shown.
            var answers = _context.BudgetAnswers.Where(a => a.AgencyId == agencyId && allocationIds.Contains(a.WorkPlanAllocationId)).ToList();
            var rows = _GetBudgetItemViewModels(items, allocationIds, answers, isReadonly);
            var entries = rows.Where(r => !r.IsHeader && !r.IsTotal).ToList();
            // An allocation matches when its column of entry rows adds up to the agency's amount.
            // For example, an amount of 10,000 with entries of 6,000 and 4,000 matches. Single
            // works because every entry row has one answer per allocation id.
            return new BudgetViewModel
            {
                Allocations = allocations.Select(a => new WorkPlanAllocationViewModel
                {
                    Id = a.WorkPlanAllocationId,
                    Title = a.WorkPlanAllocation.Title,
                    Amount = a.Amount,
                    TotalMatches = entries.Sum(r => r.Answers.Single(x => x.WorkPlanAllocationId == a.WorkPlanAllocationId).Answer) == a.Amount,
                    Readonly = isReadonly,
                }).ToList(),
                Items = rows,
                AllocationAmount = allocations.Sum(a => a.Amount),
                Readonly = isReadonly,
                WorkPlanSendBackModel = _GetSendBackModel(user, submission, _BudgetSection),
                MaxFormLevel = items.Count == 0 ? 0 : items.Max(i => i.FormLevel),
                AgencyName = _context.Agencies.Where(a => a.AgencyId == agencyId).Select(a => a.AgencyName).Single(),
                ReportYear = _GetReportYear(reportId),
                Status = _GetStatus(user, agencyId, reportId, submission),
            };
        }

        /// <summary>
        /// An "Other" item is recognised by its text starting with "Other", in any letter case.
        /// </summary>
        private static bool _IsOtherBudgetItem(BudgetItem item) => item.Text.StartsWith("Other", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// One row per item with one amount per allocation column. A total row adds up the entry rows
        /// back to the header of its level; the last row, when a total, adds up every entry row. An
        /// "Other" row needs a description with its amount and an amount with its description.
        /// </summary>
        private static List<BudgetItemViewModel> _GetBudgetItemViewModels(List<BudgetItem> items, List<int> allocationIds, List<BudgetAnswer> answers, bool isReadonly)
        {
            var rows = new List<BudgetItemViewModel>();
            foreach (var item in items)
            {
                // The last item counts as the final total when it is a total row; it is compared
                // with the list's last element by reference.
                var row = new BudgetItemViewModel { Id = item.Id, Text = item.Text, EsaText = item.EsaText, EsaCssClass = item.EsaCssClassName, FormLevel = item.FormLevel, IsHeader = item.IsHeader, IsTotal = item.IsTotal, IsFinalTotal = item.IsTotal && item == items.Last(), OtherText = "", Answers = new List<BudgetAnswerViewModel>() };
                if (item.IsTotal)
                {
                    // Walks back from the row before this one.
                    var totalled = rows.AsEnumerable().Reverse();
                    // Stops at the first header at this total's level or above, passing over
                    // deeper headers and subtotals. For example, a level-1 total after a level-1
                    // header, its entries, a level-2 header and more entries adds up both groups
                    // of entries.
                    if (!row.IsFinalTotal) totalled = totalled.TakeWhile(r => !(r.IsHeader && r.FormLevel <= item.FormLevel));
                    // Subtotals and headers are left out, so amounts are not counted twice.
                    var entries = totalled.Where(r => !r.IsHeader && !r.IsTotal).ToList();
                    // Total cells are computed per column and cannot be edited.
                    row.Answers = allocationIds.Select(id => new BudgetAnswerViewModel { WorkPlanAllocationId = id, Answer = entries.Sum(e => e.Answers.Single(a => a.WorkPlanAllocationId == id).Answer), Readonly = true }).ToList();
                }
                else if (!item.IsHeader)
                {
                    var itemAnswers = answers.Where(a => a.BudgetItemId == item.Id).ToList();
                    // An allocation without a stored answer shows 0.
                    row.Answers = allocationIds.Select(id => new BudgetAnswerViewModel { WorkPlanAllocationId = id, Answer = itemAnswers.FirstOrDefault(a => a.WorkPlanAllocationId == id)?.Answer ?? 0, Readonly = isReadonly }).ToList();
                    // The description is one per row: the first non-blank text among the row's
                    // answers across allocations.
                    row.OtherText = itemAnswers.Select(a => a.OtherText).FirstOrDefault(t => !string.IsNullOrWhiteSpace(t)) ?? "";
                    bool hasAmount = row.Answers.Any(a => a.Answer != 0);
                    row.HasAnswers = hasAmount || row.OtherText != "";
                    // An "Other" row with an amount but no description is flagged, and one with a
                    // description but no amount is flagged below.
                    row.MissingOtherText = _IsOtherBudgetItem(item) && hasAmount && row.OtherText == "";
                    row.MissingAmount = _IsOtherBudgetItem(item) && !hasAmount && row.OtherText != "";
                }
                // Adds the row's columns together; a header row has no answers and totals 0.
                row.Total = row.Answers.Sum(a => a.Answer);
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>
        /// Each allocation's entries must add up to its amount.
        /// </summary>
        private static List<string> _ValidateBudget(BudgetViewModel model)
        {
            var messages = new List<string>();
            // With no allocations there are no columns, so this is the only budget message besides
            // the "Other" checks.
            if (model.Allocations.Count == 0) messages.Add("No allocation has been released to the agency for this Work Plan.");
            var entries = model.Items.Where(r => !r.IsHeader && !r.IsTotal).ToList();
            // The column sum is worked out again here only for the message text.
            foreach (var allocation in model.Allocations.Where(a => !a.TotalMatches))
                messages.Add($"The {allocation.Title} budget totals {entries.Sum(r => r.Answers.Single(a => a.WorkPlanAllocationId == allocation.Id).Answer):N0} but the allocation is {allocation.Amount:N0}.");
            messages.AddRange(entries.Where(r => r.MissingOtherText).Select(r => $"{r.Text}: a description is required."));
            messages.AddRange(entries.Where(r => r.MissingAmount).Select(r => $"{r.Text}: an amount is required."));
            return messages;
        }

        public BudgetViewModel UpdateBudgetItem(UpdateBudgetItemDTO updateBudgetItem, Guid userLoginGuid)
        {
            User user = _GetLoggedInUser(userLoginGuid);
            var dto = updateBudgetItem;
            // The allocation must be released and hold an amount for the user's agency; Single
            // throws otherwise, so an agency can budget only allocations given to it.
            var allocation = _context.WorkPlanAllocationAgencyAmounts.Include(a => a.WorkPlanAllocation)
                .Single(a => a.WorkPlanAllocationId == dto.WorkPlanAllocationId && a.AgencyId == user.AgencyId && a.WorkPlanAllocation.ReleasedToAgencies == true);
            int reportId = allocation.WorkPlanAllocation.ReportId;
            // The item must belong to the allocation's report.
            var item = _context.BudgetItems.Single(i => i.Id == dto.BudgetItemId && i.ReportId == reportId);
            // Header and total rows are computed and never stored; negative amounts are refused.
            if (item.IsHeader || item.IsTotal || dto.Answer < 0) throw new Exception("Invalid budget entry");
            // The budget section becomes incomplete only after the entry has passed the checks
            // above.
            _StartEdit(user, reportId, _BudgetSection);
            // One answer per agency, allocation and item, created on the first entry.
            var answer = _context.BudgetAnswers.FirstOrDefault(a => a.AgencyId == user.AgencyId && a.WorkPlanAllocationId == dto.WorkPlanAllocationId && a.BudgetItemId == item.Id);
            if (answer == null)
            {
                answer = new BudgetAnswer { AgencyId = user.AgencyId, WorkPlanAllocationId = dto.WorkPlanAllocationId, BudgetItemId = item.Id };
                _context.BudgetAnswers.Add(answer);
            }
            answer.Answer = dto.Answer;
            // The description is stored with this allocation's answer; the view shows the first
            // non-blank description of the row.
            answer.OtherText = dto.OtherText ?? "";
            answer.TimeStamp = DateTime.Now;
            answer.UserId = user.UserId;
            _context.SaveChanges();
            return _GetBudgetViewModel(reportId, user.AgencyId, user);
        }

        /// <summary>
        /// Saves the budget section, using the budget validation to set its complete flag.
        /// </summary>
        public SaveWorkPlanViewModel SaveBudget(int reportId, Guid userLoginGuid) =>
            _Save(reportId, userLoginGuid, _BudgetSection, user => _ValidateBudget(_GetBudgetViewModel(reportId, user.AgencyId, user)));

        /// <summary>
        /// The budget laid out with the ESA texts, either a work plan's (one column per allocation and
        /// a total) or a discretionary request's (its one amount, without the work-plan-only items).
        /// </summary>
        public EsaBudgetViewModel GetEsaBudgetViewModel(GetEsaBudgetDTO getEsaBudget, Guid userLoginGuid)
        {
            User user = _GetLoggedInUser(userLoginGuid);
            int reportId, agencyId;
            List<int> columnIds;
            List<string> headers;
            List<BudgetAnswer> answers;
            // A discretionary request gives one column, with id 0.
            if (getEsaBudget.DiscretionaryRequestId != null)
            {
                var request = _context.DiscretionaryRequests.Single(r => r.Id == getEsaBudget.DiscretionaryRequestId);
                // Reading a request's budget needs permission for the request's agency.
                agencyId = _GetPermittedAgencyId(request.AgencyId, user);
                reportId = request.ReportId;
                columnIds = new List<int> { 0 };
                headers = new List<string> { request.Name ?? "Amount" };
                // Mapped into BudgetAnswer with WorkPlanAllocationId left at 0, so the shared row
                // builder matches them to column 0.
                answers = _context.DiscretionaryRequestBudgetAnswers.Where(a => a.DiscretionaryRequestId == request.Id)
                    .Select(a => new BudgetAnswer { BudgetItemId = a.BudgetItemId, Answer = a.Answer, OtherText = a.OtherText ?? "" }).ToList();
            }
            else
            {
                agencyId = _GetPermittedAgencyId(getEsaBudget.AgencyId, user);
                // Value throws when neither a request nor a work plan report is given.
                reportId = getEsaBudget.WorkPlanReportId.Value;
                var allocations = _GetAgencyAllocations(reportId, agencyId);
                columnIds = allocations.Select(a => a.WorkPlanAllocationId).ToList();
                headers = allocations.Select(a => a.WorkPlanAllocation.Title).ToList();
                answers = _context.BudgetAnswers.Where(a => a.AgencyId == agencyId && columnIds.Contains(a.WorkPlanAllocationId)).ToList();
            }
            bool forRequest = getEsaBudget.DiscretionaryRequestId != null;
            // Work-plan-only items are left out for a request; WorkPlanOnly that is null or false
            // is kept.
            var items = _context.BudgetItems.Where(i => i.ReportId == reportId && !(forRequest && i.WorkPlanOnly == true)).OrderBy(i => i.Order).ToList();
            // A total column is added only with more than one value column. For example, two
            // allocations give headers A, B and Total, and rows a, b and a + b.
            bool withTotal = headers.Count > 1;
            if (withTotal) headers.Add("Total");
            return new EsaBudgetViewModel
            {
                TextColumnHeader = "Budget Item",
                ValueColumnHeaders = headers,
                Items = _GetBudgetItemViewModels(items, columnIds, answers, true).Select(r => new EsaBudgetItemViewModel
                {
                    Text = string.IsNullOrWhiteSpace(r.EsaText) ? r.Text : r.EsaText,
                    Values = r.IsHeader ? new List<int>() : r.Answers.Select(a => a.Answer).Concat(withTotal ? new[] { r.Total } : new int[0]).ToList(),
                    CssClass = r.EsaCssClass,
                    IsHeader = r.IsHeader,
                }).ToList(),
                ReportYear = _GetReportYear(reportId),
                AgencyName = _context.Agencies.Where(a => a.AgencyId == agencyId).Select(a => a.AgencyName).Single(),
            };
        }

        /// <summary>
        /// Gives every CSBG report that has no budget items a copy of its previous report's items.
        /// </summary>
        public bool InsertNewWorkPlanBudgetItems(Guid userLoginGuid)
        {
            _GetSystemAdmin(userLoginGuid);
            // CSBG reports that have a previous report and no budget items of their own.
            var reports = _context.Reports.Where(r => r.WorkTypeId == (int)WorkTypeEnum.CSBG && r.PreviousReportId != null && !_context.BudgetItems.Any(i => i.ReportId == r.ReportId)).ToList();
            foreach (var report in reports)
            {
                // The previous report's items are read without tracking and copied into new rows
                // for this report, in their order; a previous report without items adds nothing.
                _context.BudgetItems.AddRange(_context.BudgetItems.AsNoTracking().Where(i => i.ReportId == report.PreviousReportId).OrderBy(i => i.Order).ToList()
                    .Select(i => new BudgetItem { ReportId = report.ReportId, Text = i.Text, EsaText = i.EsaText, EsaCssClassName = i.EsaCssClassName, FormLevel = i.FormLevel, IsHeader = i.IsHeader, IsTotal = i.IsTotal, Order = i.Order, WorkPlanOnly = i.WorkPlanOnly }));
            }
            // All copies are stored in one SaveChanges; the method returns true whenever it does
            // not throw.
            _context.SaveChanges();
            return true;
        }

        #endregion

        #region enrollment goals

        public EnrollmentGoalsViewModel GetEnrollmentGoalsViewModel(GetEnrollmentGoalsDTO getEnrollmentGoals, Guid userLoginGuid)
        {
            User user = _GetLoggedInUser(userLoginGuid);
            // The agency id is settled and checked before the goals are built.
            return _GetEnrollmentGoalsViewModel(getEnrollmentGoals.ReportId, _GetPermittedAgencyId(getEnrollmentGoals.AgencyId, user), getEnrollmentGoals.AddAdditionalIndicatorSectionId, user);
        }

        /// <summary>
        /// The enrollment goal sections are the report's sections with an Enrolled heading; each goal
        /// is a target and an enrollment, and the target may not exceed the enrollment. A question
        /// that an auto-complete fills is worked out from the goals it names, as the report does.
        /// "Other" questions are additional indicators the agency may describe: shown once answered,
        /// or one more when the section asks to add one.
        /// </summary>
        private EnrollmentGoalsViewModel _GetEnrollmentGoalsViewModel(int reportId, int agencyId, int? addAdditionalIndicatorSectionId, User user)
        {
            var submission = _GetSubmissionOrNew(agencyId, reportId);
            // Questions and headings from all sections go to the auto-complete rule, which may
            // refer to questions in other sections.
            var sections = _GetEnrollmentGoalSections(reportId);
            var questions = sections.SelectMany(s => s.Questions).ToList();
            var headings = sections.SelectMany(s => s.Headings).ToList();
            var questionIds = questions.Select(q => q.QuestionId).ToList();
            // Cast to int? to compare with the auto-completes' SectionId.
            var sectionIds = sections.Select(s => (int?)s.SectionId).ToList();
            var goals = _context.EnrollmentGoalAnswers.Where(a => a.AgencyId == agencyId && questionIds.Contains(a.QuestionId)).ToList();
            var disabledCells = _context.DisabledCells.Where(d => questionIds.Contains(d.QuestionId)).ToList();
            // Both groups and their items are loaded, because the lookup below searches the left
            // group and GetValue works from the right group.
            var autoCompletes = _context.AutoCompletes.Where(a => sectionIds.Contains(a.SectionId))
                .Include(a => a.LeftGroupNavigation).ThenInclude(g => g.GroupItems2s)
                .Include(a => a.RightGroupNavigation).ThenInclude(g => g.GroupItems2s).ToList();

            var model = new EnrollmentGoalsViewModel
            {
                ReportYear = _GetReportYear(reportId),
                WorkPlanSendBackModel = _GetSendBackModel(user, submission, _EnrollmentGoalsSection),
                Readonly = _IsReadonly(user, agencyId, reportId, submission),
                Status = _GetStatus(user, agencyId, reportId, submission),
                Sections = new List<EnrollmentGoalsSectionViewModel>(),
            };
            foreach (var section in sections)
            {
                // A section may have no target heading; its goals then carry only an enrollment.
                var target = section.Headings.FirstOrDefault(h => h.QuestionType == (int)QuestionTypeEnum.Target);
                // First does not throw here, because _GetEnrollmentGoalSections returns only
                // sections with an Enrolled heading.
                var enrolled = section.Headings.First(h => h.HeadingTypeId == (int)HeadingTypeEnum.Enrolled);
                // The goals as the report's answers to the target and enrolled headings, for the
                // auto-complete rules.
                var goalAnswers = goals.SelectMany(g => new[]
                {
                    new Answer { QuestionId = g.QuestionId, HeadingId = target?.HeadingId ?? 0, TypeInt = g.TargetAnswer },
                    new Answer { QuestionId = g.QuestionId, HeadingId = enrolled.HeadingId, TypeInt = g.EnrollmentAnswer },
                }).ToList();
                // Allows at most one blank additional indicator per section to be opened per
                // request.
                bool additionalIndicatorAdded = false;
                // The section's Stext is shown, or its Sname when Stext is null.
                var sectionModel = new EnrollmentGoalsSectionViewModel { SectionId = section.SectionId, SectionName = section.Stext ?? section.Sname, Questions = new List<EnrollmentGoalsQuestionViewModel>() };
                foreach (var question in section.Questions.OrderBy(q => q.Qorder))
                {
                    var goal = goals.FirstOrDefault(g => g.QuestionId == question.QuestionId);
                    // A question is calculated when an auto-complete with both groups lists it in
                    // its left group.
                    var autoComplete = autoCompletes.FirstOrDefault(a => a.LeftGroupNavigation != null && a.RightGroupNavigation != null && a.LeftGroupNavigation.GroupItems2s.Any(i => i.QuestionId == question.QuestionId));
                    // Without a stored goal, the target and enrollment are 0; a question is
                    // disabled when a disabled cell sits at its enrolled or target heading.
                    var q = new EnrollmentGoalsQuestionViewModel
                    {
                        QuestionId = question.QuestionId,
                        ShortText = question.ShortQuestionText,
                        QuestionText = question.Qtext,
                        Order = question.Qorder ?? 0,
                        IsOther = question.OtherColumn == true,
                        OtherText = goal?.OtherText ?? "",
                        Target = goal?.TargetAnswer ?? 0,
                        Enrollment = goal?.EnrollmentAnswer ?? 0,
                        IsAutoCalculated = autoComplete != null,
                        IsDisabled = disabledCells.Any(d => d.QuestionId == question.QuestionId && (d.HeadingId == enrolled.HeadingId || d.HeadingId == target?.HeadingId)),
                    };
                    if (autoComplete != null)
                    {
                        // The calculated values replace the stored ones and are rounded to whole
                        // numbers; the target is calculated only when the section has a target
                        // heading.
                        if (target != null) q.Target = (int)Math.Round(autoComplete.RightGroupNavigation.GetValue(target.HeadingId, question.QuestionId, questions, headings, goalAnswers, false, autoCompletes, false));
                        q.Enrollment = (int)Math.Round(autoComplete.RightGroupNavigation.GetValue(enrolled.HeadingId, question.QuestionId, questions, headings, goalAnswers, false, autoCompletes, false));
                    }
                    q.HasAnswers = q.Target != 0 || q.Enrollment != 0 || !string.IsNullOrWhiteSpace(q.OtherText);
                    // For example, a target of 12 against an enrollment of 10 is an error.
                    if (q.Target > q.Enrollment)
                    {
                        q.TargetError = true;
                        q.TargetTooltip = "The target cannot be greater than the enrollment.";
                    }
                    // An Other row with any number needs a description.
                    if (q.IsOther && (q.Target != 0 || q.Enrollment != 0) && string.IsNullOrWhiteSpace(q.OtherText))
                    {
                        q.OtherTextError = true;
                        q.OtherTextTooltip = "Describe the indicator.";
                    }
                    // A described Other row needs an enrollment; a target alone does not satisfy
                    // it.
                    if (q.IsOther && !string.IsNullOrWhiteSpace(q.OtherText) && q.Enrollment == 0)
                    {
                        q.EnrollmentError = true;
                        q.EnrollmentTooltip = "Enter the enrollment for the indicator.";
                    }
                    q.IsValid = !q.TargetError && !q.OtherTextError && !q.EnrollmentError;
                    // The messages are joined in the order description, target, enrollment, and
                    // unset ones are skipped.
                    q.ErrorMessage = string.Join(" ", new[] { q.OtherTextTooltip, q.TargetTooltip, q.EnrollmentTooltip }.Where(t => t != null));
                    q.IsAvailableAdditionalIndicator = q.IsOther;
                    // An Other question shows when it is answered, or when it is the first blank
                    // one in the section asked for. For example, with three Other questions, the
                    // first answered and an add requested, the first two show and the third stays
                    // hidden.
                    q.IsVisibleAdditionalIndicator = q.IsOther && (q.HasAnswers || (!additionalIndicatorAdded && section.SectionId == addAdditionalIndicatorSectionId));
                    // Set once a blank one is shown, so later blank Other questions in the section
                    // stay hidden.
                    if (q.IsOther && !q.HasAnswers && q.IsVisibleAdditionalIndicator) additionalIndicatorAdded = true;
                    sectionModel.Questions.Add(q);
                }
                model.Sections.Add(sectionModel);
            }
            return model;
        }

        /// <summary>
        /// The report's sections that have an Enrolled heading, ordered by their part's LinkOrder
        /// and then their own order, with questions and headings loaded.
        /// </summary>
        private List<Section> _GetEnrollmentGoalSections(int reportId) => _context.Sections
            .Include(s => s.Questions).Include(s => s.Headings)
            .Where(s => s.Part.ReportId == reportId && s.Headings.Any(h => h.HeadingTypeId == (int)HeadingTypeEnum.Enrolled))
            .OrderBy(s => s.Part.LinkOrder).ThenBy(s => s.Sorder).ToList();

        private static List<string> _ValidateEnrollmentGoals(EnrollmentGoalsViewModel model)
        {
            var questions = model.Sections.SelectMany(s => s.Questions).ToList();
            // Each invalid goal is named by its short text, or its full text when there is none.
            var messages = questions.Where(q => !q.IsValid).Select(q => $"{q.ShortText ?? q.QuestionText}: {q.ErrorMessage}").ToList();
            // Calculated questions do not count; at least one goal the agency entered itself must
            // have a value or a description.
            if (!questions.Any(q => q.HasAnswers && !q.IsAutoCalculated)) messages.Add("Enter at least one enrollment goal.");
            return messages;
        }

        public EnrollmentGoalsViewModel UpdateEnrollmentGoal(UpdateEnrollmentGoalDTO updateEnrollmentGoal, Guid userLoginGuid)
        {
            User user = _GetLoggedInUser(userLoginGuid);
            var dto = updateEnrollmentGoal;
            // The report comes from the question's section and part; Value throws when the part
            // has no report.
            var question = _context.Questions.Include(q => q.Section).ThenInclude(s => s.Part).Single(q => q.QuestionId == dto.QuestionId);
            int reportId = question.Section.Part.ReportId.Value;
            // Rebuilding the view confirms that the question is an enrollment goal of that report,
            // and tells whether it is calculated or disabled.
            var model = _GetEnrollmentGoalsViewModel(reportId, user.AgencyId, null, user);
            var current = model.Sections.SelectMany(s => s.Questions).SingleOrDefault(q => q.QuestionId == question.QuestionId);
            // Questions that are not enrollment goals, calculated or disabled questions, and
            // negative numbers are refused before any edit starts.
            if (current == null || current.IsAutoCalculated || current.IsDisabled || dto.Target < 0 || dto.Enrollment < 0) throw new Exception("Invalid enrollment goal");
            // The enrollment goals section becomes incomplete only after the goal has passed the
            // checks above.
            _StartEdit(user, reportId, _EnrollmentGoalsSection);
            // One goal row per agency and question, created on the first entry.
            var goal = _context.EnrollmentGoalAnswers.FirstOrDefault(a => a.AgencyId == user.AgencyId && a.QuestionId == question.QuestionId);
            if (goal == null)
            {
                goal = new EnrollmentGoalAnswer { AgencyId = user.AgencyId, QuestionId = question.QuestionId };
                _context.EnrollmentGoalAnswers.Add(goal);
            }
            goal.TargetAnswer = dto.Target;
            goal.EnrollmentAnswer = dto.Enrollment;
            goal.OtherText = dto.OtherText ?? "";
            goal.TimeStamp = DateTime.Now;
            goal.UserId = user.UserId;
            _context.SaveChanges();
            return _GetEnrollmentGoalsViewModel(reportId, user.AgencyId, null, user);
        }

        public SaveWorkPlanViewModel SaveEnrollmentGoals(int reportId, Guid userLoginGuid) =>
            _Save(reportId, userLoginGuid, _EnrollmentGoalsSection, user => _ValidateEnrollmentGoals(_GetEnrollmentGoalsViewModel(reportId, user.AgencyId, null, user)));

        #endregion

        #region subcontractors

        public SubContractorsViewModel GetSubContractorsViewModel(int reportId, int? agencyId, Guid userLoginGuid)
        {
            User user = _GetLoggedInUser(userLoginGuid);
            // The agency id is settled and checked before the subcontractors are listed.
            return _GetSubContractorsViewModel(reportId, _GetPermittedAgencyId(agencyId, user), user);
        }

        /// <summary>
        /// Returned as a query so callers can filter further. A subcontractor with no work type
        /// counts as CSBG, and disposed ones are left out.
        /// </summary>
        private IQueryable<AgencySubContractor> _GetActiveSubContractors(int agencyId, int workTypeId) => _context.AgencySubContractors
            .Where(s => s.AgencyId == agencyId && !s.Disposed && (s.WorkTypeId == workTypeId || (s.WorkTypeId == null && workTypeId == (int)WorkTypeEnum.CSBG)));

        /// <summary>
        /// While the plan is open the agency's current subcontractors are listed; once submitted,
        /// the names and services saved with the amounts.
        /// </summary>
        private SubContractorsViewModel _GetSubContractorsViewModel(int reportId, int agencyId, User user)
        {
            var submission = _GetSubmissionOrNew(agencyId, reportId);
            var amounts = _context.AgencySubContractorAmounts.Where(a => a.AgencyId == agencyId && a.ReportId == reportId).ToList();
            List<SubContractorViewModel> subContractors;
            // A submitted or processed plan shows the names and services copied onto its amount
            // rows, except rows marked disposed; an open plan lists the current subcontractors,
            // with 0 for those without an amount.
            if (submission.Status == (int)WorkPlanStatus.Submitted || submission.Status == (int)WorkPlanStatus.Processed)
                subContractors = amounts.Where(a => a.Disposed != true).Select(a => new SubContractorViewModel { Id = a.SubContractorId, Name = a.Name, ServicesProvided = a.ServicesProvided, Amount = a.Amount ?? 0 }).ToList();
            else
                subContractors = _GetActiveSubContractors(agencyId, (int)WorkTypeEnum.CSBG).ToList()
                    .Select(s => new SubContractorViewModel { Id = s.Id, Name = s.Name, ServicesProvided = s.ServicesProvided, Amount = amounts.FirstOrDefault(a => a.SubContractorId == s.Id)?.Amount ?? 0 }).ToList();
            return new SubContractorsViewModel
            {
                SubContractors = subContractors.OrderBy(s => s.Name).ToList(),
                WorkPlanSendBackModel = _GetSendBackModel(user, submission, _SubContractorsSection),
                Readonly = _IsReadonly(user, agencyId, reportId, submission),
                Total = subContractors.Sum(s => s.Amount),
                Status = _GetStatus(user, agencyId, reportId, submission),
            };
        }

        public SubContractorsViewModel UpdateSubContractorAmount(UpdateSubContractorAmountDTO updateSubContractorAmount, Guid userLoginGuid)
        {
            User user = _GetLoggedInUser(userLoginGuid);
            var dto = updateSubContractorAmount;
            // Single throws unless the subcontractor is active and belongs to the user's agency
            // under CSBG.
            var subContractor = _GetActiveSubContractors(user.AgencyId, (int)WorkTypeEnum.CSBG).Single(s => s.Id == dto.SubContractorId);
            if (dto.Amount < 0) throw new Exception("Invalid amount");
            // The subcontractors section becomes incomplete only after the amount is accepted.
            _StartEdit(user, dto.ReportId, _SubContractorsSection);
            // One amount row per agency, report and subcontractor, created on the first entry.
            var amount = _context.AgencySubContractorAmounts.FirstOrDefault(a => a.AgencyId == user.AgencyId && a.ReportId == dto.ReportId && a.SubContractorId == subContractor.Id);
            if (amount == null)
            {
                amount = new AgencySubContractorAmount { AgencyId = user.AgencyId, ReportId = dto.ReportId, SubContractorId = subContractor.Id, WorkTypeId = (int)WorkTypeEnum.CSBG };
                _context.AgencySubContractorAmounts.Add(amount);
            }
            amount.Amount = dto.Amount;
            // The current name and services are copied onto the row; these copies are what a
            // submitted plan shows.
            amount.Name = subContractor.Name;
            amount.ServicesProvided = subContractor.ServicesProvided;
            // Entering an amount clears a disposal recorded on the row earlier.
            amount.Disposed = false;
            _context.SaveChanges();
            return _GetSubContractorsViewModel(dto.ReportId, user.AgencyId, user);
        }

        /// <summary>
        /// Every listed subcontractor needs an amount entered.
        /// </summary>
        public SaveWorkPlanViewModel SaveSubContractors(int reportId, Guid userLoginGuid) => _Save(reportId, userLoginGuid, _SubContractorsSection, user =>
        {
            // A stored 0 counts as entered; only a null amount does not.
            var entered = _context.AgencySubContractorAmounts.Where(a => a.AgencyId == user.AgencyId && a.ReportId == reportId && a.Amount != null).Select(a => a.SubContractorId).ToList();
            // One message per active subcontractor without an entered amount, in name order.
            return _GetActiveSubContractors(user.AgencyId, (int)WorkTypeEnum.CSBG).Where(s => !entered.Contains(s.Id)).OrderBy(s => s.Name).ToList()
                .Select(s => $"Enter an amount for {s.Name}.").ToList();
        });

        /// <summary>
        /// After an agency's subcontractors change: its open questionnaires record whether it has any,
        /// and its open work plans take the new names, services and disposals, their subcontractor
        /// section becoming incomplete when a subcontractor has no amount yet.
        /// </summary>
        public bool UpdateQuestionnaireAndWorkPlanSubcontractors(int agencyId, int workTypeId)
        {
            // All of the agency's subcontractors of the work type, disposed ones included, so that
            // disposals can be copied onto the amount rows.
            var subContractors = _context.AgencySubContractors.Where(s => s.AgencyId == agencyId && (s.WorkTypeId == workTypeId || (s.WorkTypeId == null && workTypeId == (int)WorkTypeEnum.CSBG))).ToList();
            var active = _GetActiveSubContractors(agencyId, workTypeId).Select(s => s.Id).ToList();
            var reportIds = _context.Reports.Where(r => r.WorkTypeId == workTypeId).Select(r => r.ReportId).ToList();
            // Open questionnaires of the work type record whether the agency has any active
            // subcontractor.
            foreach (var status in _context.AgencyQuestionnaireStatuses.Where(s => s.AgencyId == agencyId && reportIds.Contains(s.ReportId)
                && (s.Status == (int)AgencyQuestionnaireStatusEnum.InProgress || s.Status == (int)AgencyQuestionnaireStatusEnum.SentBack)))
                status.HasSubcontractors = active.Count > 0;

            // Work plans are kept only for CSBG, so other work types stop after the
            // questionnaires.
            if (workTypeId == (int)WorkTypeEnum.CSBG)
            {
                // Every plan of the agency that is neither submitted nor processed, across all
                // reports.
                var openSubmissions = _context.WorkPlanSubmissions.Where(s => s.AgencyId == agencyId && s.Status != (int)WorkPlanStatus.Submitted && s.Status != (int)WorkPlanStatus.Processed).ToList();
                foreach (var submission in openSubmissions)
                {
                    var amounts = _context.AgencySubContractorAmounts.Where(a => a.AgencyId == agencyId && a.ReportId == submission.ReportId).ToList();
                    foreach (var amount in amounts)
                    {
                        var subContractor = subContractors.FirstOrDefault(s => s.Id == amount.SubContractorId);
                        // Amount rows whose subcontractor is not of this work type are left
                        // unchanged.
                        if (subContractor == null) continue;
                        amount.Name = subContractor.Name;
                        amount.ServicesProvided = subContractor.ServicesProvided;
                        amount.Disposed = subContractor.Disposed;
                    }
                    // For example, a newly added subcontractor without an amount row makes the
                    // section incomplete, so the plan cannot be submitted until the section is
                    // saved again.
                    if (active.Any(id => !amounts.Any(a => a.SubContractorId == id && a.Amount != null))) submission.SubContractorsComplete = false;
                }
            }
            // Questionnaire and work plan changes are stored together; the method returns true
            // whenever it does not throw.
            _context.SaveChanges();
            return true;
        }

        #endregion

        #region status, submission and review

        public WorkPlanStatusViewModel GetWorkPlanStatusViewModel(int reportId, int? agencyId, Guid userLoginGuid)
        {
            User user = _GetLoggedInUser(userLoginGuid);
            int id = _GetPermittedAgencyId(agencyId, user);
            // With no stored plan, the status is read from an unsaved Not Started submission.
            return _GetStatus(user, id, reportId, _GetSubmissionOrNew(id, reportId));
        }

        /// <summary>
        /// Submits the user's agency's plan when every section is complete; its returned and
        /// available alerts are worked and the program specialist is alerted.
        /// </summary>
        public void SubmitWorkPlan(int reportId, Guid userLoginGuid)
        {
            User user = _GetLoggedInUser(userLoginGuid);
            // Without a stored plan, the unsaved submission has no section complete, so the check
            // below throws.
            var submission = _GetSubmissionOrNew(user.AgencyId, reportId);
            var status = _GetStatus(user, user.AgencyId, reportId, submission);
            // Throws with the first reason _GetStatus found.
            if (!status.SubmissionAvailable) throw new Exception(status.SubmissionUnavailableReason);
            submission.Status = (int)WorkPlanStatus.Submitted;
            submission.SubmissionDate = DateTime.Now;
            submission.AllSectionsSentBack = false;
            // Submitting clears the send-back state and every section's comments.
            foreach (var section in _Sections) section.SetComments(submission, null);
            // A program specialist alert; {0} becomes the agency name and {1} the report year.
            _AddAlert(submission, AlertType.MelbenexWorkPlanSubmitted, true, "Work Plan Submitted", "{0} submitted its {1} Work Plan.");
            _context.SaveChanges();
            // After the save, the agency's returned and available alerts for this report are
            // marked worked.
            _alertService.SetReportAlertsOfTypeWorked(user.AgencyId, AlertType.AgencyWorkPlanReturned, reportId);
            _alertService.SetReportAlertsOfTypeWorked(user.AgencyId, AlertType.AgencyWorkPlanAvailableAlert, reportId);
        }

        private void _AddAlert(WorkPlanSubmission submission, AlertType alertType, bool isProgramSpecialistAlert, string alertText, string description)
        {
            // Single throws if the agency row is missing.
            var agency = _context.Agencies.Single(a => a.AgencyId == submission.AgencyId);
            _context.Alerts.Add(new Alert
            {
                AgencyId = submission.AgencyId,
                AlertType = (int)alertType,
                AlertText = alertText,
                Description = string.Format(description, agency.AgencyName, _GetReportYear(submission.ReportId.Value)),
                CreatedDate = DateTime.Now,
                Worked = false,
                Hidden = false,
                IsProgramSpecialistAlert = isProgramSpecialistAlert,
                ReportId = submission.ReportId,
                WorkTypeId = (int)WorkTypeEnum.CSBG,
            });
        }

        private WorkPlanSubmission _GetSubmittedWorkPlan(int agencyId, int reportId)
        {
            // The latest submission must be Submitted; with no submission the null status also
            // throws.
            var submission = GetWorkPlanSubmission(agencyId, reportId, false);
            if (submission?.Status != (int)WorkPlanStatus.Submitted) throw new Exception("The Work Plan is not awaiting review");
            return submission;
        }

        private WorkPlanSendBackViewModel _AddComments(int reportId, int agencyId, string comments, bool allSectionsSentBack, Guid userLoginGuid, _Section section)
        {
            User user = _GetSystemAdmin(userLoginGuid);
            var submission = _GetSubmittedWorkPlan(agencyId, reportId);
            // Replaces the section's earlier comments.
            section.SetComments(submission, comments);
            // Set by each comment call, so the latest call decides whether all sections go back.
            submission.AllSectionsSentBack = allSectionsSentBack;
            _context.SaveChanges();
            return _GetSendBackModel(user, submission, section);
        }

        public WorkPlanSendBackViewModel AddCommunityActionPlanComments(int reportId, int agencyId, string comments, bool allSectionsSentBack, Guid userLoginGuid) =>
            _AddComments(reportId, agencyId, comments, allSectionsSentBack, userLoginGuid, _CommunityActionPlanSection);

        public WorkPlanSendBackViewModel AddBudgetComments(int reportId, int agencyId, string comments, bool allSectionsSentBack, Guid userLoginGuid) =>
            _AddComments(reportId, agencyId, comments, allSectionsSentBack, userLoginGuid, _BudgetSection);

        public WorkPlanSendBackViewModel AddEnrollmentGoalsComments(int reportId, int agencyId, string comments, bool allSectionsSentBack, Guid userLoginGuid) =>
            _AddComments(reportId, agencyId, comments, allSectionsSentBack, userLoginGuid, _EnrollmentGoalsSection);

        public WorkPlanSendBackViewModel AddSubContractorsComments(int reportId, int agencyId, string comments, bool allSectionsSentBack, Guid userLoginGuid) =>
            _AddComments(reportId, agencyId, comments, allSectionsSentBack, userLoginGuid, _SubContractorsSection);

        /// <summary>
        /// Returns the plan to the agency with the sections that have comments (or all of them)
        /// incomplete again; the submitted alert is worked and the agency alerted.
        /// </summary>
        public string SendBackWorkPlan(int reportId, int agencyId, Guid userLoginGuid)
        {
            _GetSystemAdmin(userLoginGuid);
            var submission = _GetSubmittedWorkPlan(agencyId, reportId);
            bool all = submission.AllSectionsSentBack == true;
            // With the all-sections flag, all four sections go back; otherwise only those with
            // comments.
            var sentBack = _Sections.Where(s => all || !string.IsNullOrWhiteSpace(s.GetComments(submission))).ToList();
            if (sentBack.Count == 0) throw new Exception("Add comments to a section before sending the Work Plan back");
            // The sections sent back must be saved again before the plan can be resubmitted; their
            // comments stay until the next submission clears them.
            foreach (var section in sentBack) section.SetComplete(submission, false);
            submission.Status = (int)WorkPlanStatus.SentBack;
            // The alert goes to the agency, not to the program specialist.
            _AddAlert(submission, AlertType.AgencyWorkPlanReturned, false, "Work Plan Returned", "The {1} Work Plan of {0} was sent back for changes.");
            _context.SaveChanges();
            // The program specialist's submitted alert for this plan is marked worked.
            _alertService.SetReportAlertsOfTypeWorked(agencyId, AlertType.MelbenexWorkPlanSubmitted, reportId);
            // Lists the sections in _Sections order.
            return "Work Plan sent back: " + string.Join(", ", sentBack.Select(s => s.Name));
        }

        public WorkPlanProcessedViewModel ProcessWorkPlan(int reportId, int agencyId, Guid userLoginGuid)
        {
            User user = _GetSystemAdmin(userLoginGuid);
            var submission = _GetSubmittedWorkPlan(agencyId, reportId);
            submission.Status = (int)WorkPlanStatus.Processed;
            submission.ProcessorId = user.UserId;
            // The first processing date is kept when a plan is processed again after a send-back.
            submission.FirstProcessDate ??= DateTime.Now;
            _context.SaveChanges();
            _alertService.SetReportAlertsOfTypeWorked(agencyId, AlertType.MelbenexWorkPlanSubmitted, reportId);
            // UpdateWorkPlanStandard is true when any standard is flagged as the work plan
            // standard.
            return new WorkPlanProcessedViewModel
            {
                AgencyId = agencyId,
                AgencyName = _context.Agencies.Where(a => a.AgencyId == agencyId).Select(a => a.AgencyName).Single(),
                UpdateWorkPlanStandard = _context.OsStandards.Any(s => s.WorkPlanStandard == true),
            };
        }

        /// <summary>
        /// The CSBG agencies reporting in the report, by short name, each in the list of its plan's
        /// state, with the full work plans uploaded for it earlier.
        /// </summary>
        public ReviewAgencyWorkPlansViewModel GetReviewAgencyWorkPlansViewModel(int reportId, Guid userLoginGuid)
        {
            _GetSystemAdmin(userLoginGuid);
            // Loaded before filtering, because IsReportingEntity runs in C#; sorted by short name.
            var agencies = _context.Agencies.Include(a => a.Specialist)
                .Where(a => a.Disposed != true && a.AgencyWorkTypes.Any(t => t.WorkTypeId == (int)WorkTypeEnum.CSBG)).ToList()
                .Where(a => a.IsReportingEntity(reportId)).OrderBy(a => a.ShortText).ToList();
            var submissions = _context.WorkPlanSubmissions.Where(s => s.ReportId == reportId).ToList();
            // The users who processed any of the report's plans, for the processor names.
            var processors = _context.Users.Where(u => submissions.Select(s => s.ProcessorId).Contains(u.UserId)).ToList();
            // The report's uploaded work plan documents that are not disposed, listed per agency
            // newest first.
            var documents = _context.OsDocuments.Where(d => d.WorkPlanReportId == reportId && !d.Disposed).ToList();
            var model = new ReviewAgencyWorkPlansViewModel { SubmittedWorkPlans = new(), ProcessedWorkPlans = new(), InProgressWorkPlans = new(), PlanName = "Work" };
            foreach (var agency in agencies)
            {
                // The latest submission by id; an agency without one counts as Not Started.
                var submission = submissions.Where(s => s.AgencyId == agency.AgencyId).OrderByDescending(s => s.Id).FirstOrDefault();
                int status = submission?.Status ?? (int)WorkPlanStatus.NotStarted;
                var workPlan = new WorkPlanViewModel
                {
                    AgencyName = agency.ShortText,
                    AgencyFullName = agency.AgencyName,
                    AgencyId = agency.AgencyId,
                    ProgramSpecialistName = agency.Specialist?.GetFullName() ?? "",
                    SubmissionDate = submission?.SubmissionDate,
                    Started = status != (int)WorkPlanStatus.NotStarted,
                    ProcessorName = processors.FirstOrDefault(u => u.UserId == submission?.ProcessorId)?.GetFullName() ?? "",
                    PastSubmissions = documents.Where(d => d.AgencyId == agency.AgencyId).OrderByDescending(d => d.UploadDate)
                        .Select(d => new WorkPlanDocumentViewModel { DocumentId = d.DocumentId, UploadDate = d.UploadDate }).ToList(),
                };
                // Sent back, in progress, not started and unknown statuses all go to the
                // in-progress list.
                switch ((WorkPlanStatus)status)
                {
                    case WorkPlanStatus.Submitted:
                        workPlan.Status = "Submitted";
                        model.SubmittedWorkPlans.Add(workPlan);
                        break;
                    case WorkPlanStatus.Processed:
                        workPlan.Status = "Processed";
                        model.ProcessedWorkPlans.Add(workPlan);
                        break;
                    case WorkPlanStatus.SentBack:
                        workPlan.Status = "In Progress (Sent Back)";
                        model.InProgressWorkPlans.Add(workPlan);
                        break;
                    case WorkPlanStatus.InProgress:
                        workPlan.Status = "In Progress";
                        model.InProgressWorkPlans.Add(workPlan);
                        break;
                    default:
                        workPlan.Status = "Not Started";
                        model.InProgressWorkPlans.Add(workPlan);
                        break;
                }
            }
            return model;
        }

        public ReviewWorkPlanSendBacksViewModel GetReviewWorkPlanSendBacksViewModel(int reportId, int? agencyId, Guid userLoginGuid)
        {
            User user = _GetLoggedInUser(userLoginGuid);
            int id = _GetPermittedAgencyId(agencyId, user);
            var submission = _GetSubmissionOrNew(id, reportId);
            // Only administrators get the agencies whose plans are currently sent back; others get
            // an empty list.
            var sentBackAgencyIds = _IsSystemAdmin(user)
                ? _context.WorkPlanSubmissions.Where(s => s.ReportId == reportId && s.Status == (int)WorkPlanStatus.SentBack).Select(s => s.AgencyId).ToList()
                : new List<int>();
            // The comments come from the latest stored submission, or are null for an unsaved one.
            return new ReviewWorkPlanSendBacksViewModel
            {
                ReportYear = _GetReportYear(reportId),
                AgencyName = _context.Agencies.Where(a => a.AgencyId == id).Select(a => a.AgencyName).Single(),
                LoggedInUserIsSystemAdmin = _IsSystemAdmin(user),
                AgenciesWithActiveSendBacks = _context.Agencies.Where(a => sentBackAgencyIds.Contains(a.AgencyId)).OrderBy(a => a.ShortText).Select(a => a.ShortText).ToList(),
                CommunityActionPlanComments = submission.CommunityActionPlanComments,
                BudgetComments = submission.BudgetComments,
                EnrollmentGoalsComments = submission.EnrollmentGoalsComments,
                SubcontractorsComments = submission.SubContractorComments,
            };
        }

        public FullWorkPlanViewModel GetFullWorkPlanViewModel(int reportId, int? agencyId, Guid userLoginGuid)
        {
            User user = _GetLoggedInUser(userLoginGuid);
            int id = _GetPermittedAgencyId(agencyId, user);
            // Builds the four sections for the same agency, each doing its own submission lookup.
            return new FullWorkPlanViewModel
            {
                AgencyName = _context.Agencies.Where(a => a.AgencyId == id).Select(a => a.AgencyName).Single(),
                ReportYear = _GetReportYear(reportId),
                CommunityActionPlan = _GetCommunityActionPlanViewModel(reportId, id, user),
                Budget = _GetBudgetViewModel(reportId, id, user),
                EnrollmentGoals = _GetEnrollmentGoalsViewModel(reportId, id, null, user),
                SubContractors = _GetSubContractorsViewModel(reportId, id, user),
            };
        }

        /// <summary>
        /// Gives submissions without a report their allocation's report and an unknown status Not
        /// Started, and keeps one submission per agency and report: the latest submitted.
        /// </summary>
        public string FixWorkPlanSubmissions(Guid userLoginGuid)
        {
            _GetSystemAdmin(userLoginGuid);
            int fixedCount = 0, removedCount = 0;
            // Every submission is loaded, and the changes below are stored in one SaveChanges.
            var submissions = _context.WorkPlanSubmissions.ToList();
            foreach (var submission in submissions)
            {
                bool fix = false;
                if (submission.ReportId == null && submission.WorkPlanAllocationId != null)
                {
                    // A report is filled in only when the allocation exists, and only then does
                    // the row count as fixed.
                    submission.ReportId = _context.WorkPlanAllocations.Where(a => a.Id == submission.WorkPlanAllocationId).Select(a => (int?)a.ReportId).SingleOrDefault();
                    fix = submission.ReportId != null;
                }
                // A status that is not a WorkPlanStatus value is reset to Not Started.
                if (!Enum.IsDefined(typeof(WorkPlanStatus), submission.Status))
                {
                    submission.Status = (int)WorkPlanStatus.NotStarted;
                    fix = true;
                }
                if (fix) fixedCount++;
            }
            // Groups by agency and report the rows that have a report, keeping only groups with
            // duplicates.
            foreach (var group in submissions.Where(s => s.ReportId != null).GroupBy(s => (s.AgencyId, s.ReportId)).Where(g => g.Count() > 1))
            {
                // Keeps the latest submission date, with unsubmitted rows last and higher ids
                // first among ties. For example, of row 3 (submitted) and rows 7 and 9 (never
                // submitted), row 3 stays; with none submitted, row 9 stays.
                var extra = group.OrderByDescending(s => s.SubmissionDate ?? DateTime.MinValue).ThenByDescending(s => s.Id).Skip(1).ToList();
                _context.WorkPlanSubmissions.RemoveRange(extra);
                removedCount += extra.Count;
            }
            _context.SaveChanges();
            return $"{fixedCount} work plan submissions fixed, {removedCount} duplicates removed.";
        }

        #endregion

        #region action plan questions

        /// <summary>
        /// A new question (id 0) goes last; false when the question to rename no longer exists.
        /// </summary>
        public bool SaveCommunityActionPlanQuestion(SaveCommunityActionPlanQuestionDTO saveQuestion, Guid userLoginGuid)
        {
            _GetSystemAdmin(userLoginGuid);
            // The new question goes after the highest order of its report, or gets 1 when the
            // report has none; its character limit is left unset.
            if (saveQuestion.Id == 0)
            {
                int order = _context.CommunityActionPlanQuestions.Where(q => q.ReportId == saveQuestion.ReportId).Select(q => (int?)q.Order).Max() ?? 0;
                _context.CommunityActionPlanQuestions.Add(new CommunityActionPlanQuestion { ReportId = saveQuestion.ReportId, Text = saveQuestion.Text, Order = order + 1 });
            }
            else
            {
                var question = _context.CommunityActionPlanQuestions.SingleOrDefault(q => q.Id == saveQuestion.Id);
                // A missing question is reported as false instead of throwing.
                if (question == null) return false;
                question.Text = saveQuestion.Text;
            }
            _context.SaveChanges();
            return true;
        }

        /// <summary>
        /// A question that an agency has answered stays; the questions after a deleted one move up.
        /// </summary>
        public string DeleteCommmunityActionPlanQuestion(int questionId, Guid userLoginGuid)
        {
            _GetSystemAdmin(userLoginGuid);
            var question = _context.CommunityActionPlanQuestions.Single(q => q.Id == questionId);
            // Counts the answers that are not empty strings; blank answers do not block the
            // delete.
            int answered = _context.CommunityActionPlanQuestionAnswers.Count(a => a.CommunityActionPlanQuestionId == questionId && a.Answer != "");
            // A refusal is returned as a message instead of thrown.
            if (answered > 0) return $"The question has been answered by {answered} agencies and cannot be deleted.";
            // The blank answers go with the question.
            _context.CommunityActionPlanQuestionAnswers.RemoveRange(_context.CommunityActionPlanQuestionAnswers.Where(a => a.CommunityActionPlanQuestionId == questionId));
            // Later questions move up by one, so the orders stay without gaps.
            foreach (var later in _context.CommunityActionPlanQuestions.Where(q => q.ReportId == question.ReportId && q.Order > question.Order))
                later.Order--;
            _context.CommunityActionPlanQuestions.Remove(question);
            _context.SaveChanges();
            return "Question deleted.";
        }

        private bool _MoveCommunityActionPlanQuestion(int questionId, Guid userLoginGuid, bool up)
        {
            _GetSystemAdmin(userLoginGuid);
            var question = _context.CommunityActionPlanQuestions.Single(q => q.Id == questionId);
            // The questions before this one when moving up, or after it when moving down.
            var others = _context.CommunityActionPlanQuestions.Where(q => q.ReportId == question.ReportId && (up ? q.Order < question.Order : q.Order > question.Order));
            // The nearest neighbour in that direction; its order and this question's are swapped
            // below.
            var neighbour = (up ? others.OrderByDescending(q => q.Order) : others.OrderBy(q => q.Order)).FirstOrDefault();
            // The first question cannot move up and the last cannot move down, and either attempt
            // returns false.
            if (neighbour == null) return false;
            (question.Order, neighbour.Order) = (neighbour.Order, question.Order);
            _context.SaveChanges();
            return true;
        }

        public bool MoveCommunityActionPlanQuestionUp(int questionId, Guid userLoginGuid) => _MoveCommunityActionPlanQuestion(questionId, userLoginGuid, true);

        public bool MoveCommunityActionPlanQuestionDown(int questionId, Guid userLoginGuid) => _MoveCommunityActionPlanQuestion(questionId, userLoginGuid, false);

        /// <summary>
        /// A question without a character limit takes the limit of the question with the same text
        /// in its report's previous report.
        /// </summary>
        public bool UpdateCommunityActionPlanCharacterLimits(Guid userLoginGuid)
        {
            _GetSystemAdmin(userLoginGuid);
            // Only questions without a character limit are filled in.
            var questions = _context.CommunityActionPlanQuestions.Where(q => q.CharacterLimit == null).ToList();
            foreach (var question in questions)
            {
                // Null when the report has no previous report.
                int? previousReportId = _context.Reports.Where(r => r.ReportId == question.ReportId).Select(r => r.PreviousReportId).SingleOrDefault();
                // Takes the limit of the first question with the same text in the previous report
                // that has one; with no match, the limit stays null.
                question.CharacterLimit = _context.CommunityActionPlanQuestions
                    .Where(q => q.ReportId == previousReportId && q.Text == question.Text && q.CharacterLimit != null).Select(q => q.CharacterLimit).FirstOrDefault();
            }
            // All limits are stored in one SaveChanges; the method returns true whenever it does
            // not throw.
            _context.SaveChanges();
            return true;
        }

        #endregion
    }
}

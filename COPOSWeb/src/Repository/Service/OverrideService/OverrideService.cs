/*
 * Runs the override workflow of a report for one agency at a time: starting, editing, justifying,
 * discarding and submitting an override, the State Office's approval and send-back, send-back
 * items, and a spreadsheet of those items. Each public method resolves the logged-in user and
 * agency and checks permission, often by building the view model with _GetOverrideViewModel and
 * testing one of its flags. It then stages changes on the shared database context, calls
 * SaveChanges and builds the view model again, so the returned screen matches the new state.
 * Status moves from none or Inactive to Active, then to PendingMelbenexReview on submission, back
 * to Active on send-back, and finally to Approved, after which _GetOverride no longer finds the
 * row. Changes are never stored as a list: they are found each time by comparing each answer's
 * override fields with its submitted fields.
 */
using System.Net;
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.Service.EmailService;
using COPOSWeb.Repository.ViewModel.Override;
using Microsoft.EntityFrameworkCore;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace COPOSWeb.Repository.Service.OverrideService
{
    /// <summary>
    /// An override reopens an agency's submitted quarter: while it is active the section answers
    /// it changes are kept in the answers' override fields beside the submitted values (see
    /// ReportSectionService), and initiatives made meanwhile are override initiatives. The agency justifies and submits it; the State Office approves it
    /// (the override values become the answers, each change is kept as override history and the
    /// quarter is submitted again) or sends it back, with send-back items naming the questions to
    /// look at. The State Office may also send items back to an agency that has no override: the
    /// items wait on an inactive override until they are sent to the agency.
    /// An agency has at most one override of a report that is not approved.
    /// </summary>
    public class OverrideService : IOverrideService
    {
        /// <summary>
        /// Shared unit of work: helpers such as _AddOverride, _AddAlert and _RevertAnswer only
        /// stage changes on it, and nothing reaches the database until a public method calls
        /// SaveChanges.
        /// </summary>
        private readonly COPOSWebContext _context;
        private readonly IReportSectionService _reportSectionService;
        /// <summary>
        /// Used only by ApproveOverride, to submit the quarter again once the override values are
        /// saved as the answers.
        /// </summary>
        private readonly IReportSubmissionService _reportSubmissionService;
        private readonly IAlertService _alertService;
        private readonly IEmailService _emailService;
        /// <summary>
        /// Read only for DirectoryRoot, the folder under which send-back spreadsheets are written.
        /// </summary>
        private readonly IConfiguration _configuration;

        public OverrideService(COPOSWebContext context, IReportSectionService reportSectionService, IReportSubmissionService reportSubmissionService,
            IAlertService alertService, IEmailService emailService, IConfiguration configuration)
        {
            _context = context;
            _reportSectionService = reportSectionService;
            _reportSubmissionService = reportSubmissionService;
            _alertService = alertService;
            _emailService = emailService;
            _configuration = configuration;
        }

        #region users, overrides and changes

        /// <summary>
        /// Every public method starts here; an unknown login GUID stops the call with an exception
        /// before any data is read or changed.
        /// </summary>
        private User _GetLoggedInUser(Guid userLoginGuid)
        {
            var loggedInUser = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            if (loggedInUser == null) throw new Exception("User Not Found");
            return loggedInUser;
        }

        /// <summary>
        /// Gate for State Office actions: approving, sending back, send-back items, the State
        /// Office view and the send-back report all throw for any other user type.
        /// </summary>
        private static void _RequireSystemAdmin(User user)
        {
            if (!user.IsUserType(UserTypeEnum.SystemAdministrator)) throw new Exception("Invalid Permissions");
        }

        /// <summary>
        /// No agency is the user's own; only a system administrator opens another agency's.
        /// </summary>
        private static int _GetAgencyId(User user, int? agencyId)
        {
            // Example: a user of agency 12 passing null or 0 gets 12; passing 15 gets 15 only for
            // a system administrator, otherwise the call throws.
            if (agencyId == null || agencyId == 0) return user.AgencyId;
            if (agencyId != user.AgencyId && !user.IsUserType(UserTypeEnum.SystemAdministrator)) throw new Exception("Invalid Permissions");
            return agencyId.Value;
        }

        /// <summary>
        /// The agency's override of the report that is not approved, as ReportSectionService reads it.
        /// </summary>
        private Override? _GetOverride(int agencyId, int reportId) =>
            _context.Overrides.Where(o => o.AgencyId == agencyId && o.ReportId == reportId)
                .OrderByDescending(o => o.OverrideId).FirstOrDefault(o => o.Status != (int)OverrideStatus.Approved);

        /// <summary>
        /// Loads the agency's open override and insists on one status, so that, for example,
        /// approving an active override or discarding a pending one fails. The message names Active
        /// and treats every other expected status as awaiting review.
        /// </summary>
        private Override _GetOverrideWithStatus(int agencyId, int reportId, OverrideStatus status)
        {
            var o = _GetOverride(agencyId, reportId);
            if (o == null || o.Status != (int)status) throw new Exception("The override is not " + (status == OverrideStatus.Active ? "active" : "awaiting review"));
            return o;
        }

        private Override _AddOverride(int agencyId, int reportId, OverrideStatus status)
        {
            // Text fields start as empty strings, not null. OverrideId is the entity's key and
            // stays unset until SaveChanges, which is why AddSendBackItem saves before using it.
            var o = new Override { AgencyId = agencyId, ReportId = reportId, Status = (int)status, Justification = "", MelbenexResponse = "", SendBackJustification = "" };
            _context.Overrides.Add(o);
            return o;
        }

        /// <summary>
        /// The quarter an active override changes (see IReportSectionService.GetValidationQuarter).
        /// </summary>
        private ReportQuarter _GetOverrideQuarter(Report report) =>
            _reportSectionService.GetValidationQuarter((ReportQuarter)report.CurrentQuarter, true, report.Quarter4LockDate);

        /// <summary>
        /// Example: Target gives "Target Numbers", Second gives "Second Quarter" from the enum
        /// name, and null gives an empty string, as for history rows with no quarter.
        /// </summary>
        private static string _GetQuarterText(ReportQuarter? quarter) => quarter == null ? "" : quarter == ReportQuarter.Target ? "Target Numbers" : $"{quarter} Quarter";

        /// <summary>
        /// The target lock date counts only when the report marks it applicable; any other value,
        /// Fourth included, falls to the fourth-quarter date. A null date makes the lock-date test
        /// in _GetOverrideViewModel false.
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
        /// Only quarter-column headings have a quarter: a QuestionType from Target through Fourth
        /// is cast straight across, so the ReportQuarter with the same number is taken. Other
        /// headings give null and show no quarter text.
        /// </summary>
        private static ReportQuarter? _GetHeadingQuarter(Heading heading) =>
            heading.QuestionType is >= (int)QuestionTypeEnum.Target and <= (int)QuestionTypeEnum.Fourth ? (ReportQuarter)heading.QuestionType : null;

        /// <summary>
        /// The agency's answers of the report whose override value differs from the submitted one.
        /// </summary>
        private List<Answer> _GetChangedAnswers(int agencyId, int reportId) =>
            _context.Answers.Include(a => a.Heading).Include(a => a.Question).ThenInclude(q => q.Section).ThenInclude(s => s!.Part)
                .Where(a => a.AgencyId == agencyId && a.ReportId == reportId
                    && (a.OverrideTypeInt != null || a.OverrideTypeDec != null || (a.OverrideTypeVarChar != null && a.OverrideTypeVarChar != "")))
                .ToList()
                .Where(a => Heading.GetAnswerText(a, true) != Heading.GetAnswerText(a, false))
                .ToList();

        /// <summary>
        /// Initiatives the agency made in the report while the override was active (see
        /// InitiativeManagementService): they stay override initiatives until it is approved.
        /// </summary>
        private List<M3CommunityLevelInitiative> _GetCreatedInitiatives(int agencyId, int reportId) =>
            _context.M3CommunityLevelInitiatives.Where(i => i.AgencyId == agencyId && i.IsOverrideInitiative == true && i.Disposed != 1
                && i.M3CommunityDetails.Any(d => d.ReportId == reportId)).OrderBy(i => i.InitiativeName).ToList();

        /// <summary>
        /// Shows an empty value as "(blank)" and HTML-encodes the result for the change display,
        /// e.g. "" gives "(blank)" and "a&lt;b" gives "a&amp;lt;b".
        /// </summary>
        private static string _Display(string value) => WebUtility.HtmlEncode(value == "" ? "(blank)" : value);

        /// <summary>
        /// Builds one change row of an item; its revert DTO carries the question and heading that
        /// RevertChanges matches to undo just this answer.
        /// </summary>
        private static OverrideChangeViewModel _GetChange(Answer answer, int agencyId, int reportId)
        {
            var quarter = _GetHeadingQuarter(answer.Heading);
            // false reads the submitted value and true the override value, the same pairing
            // _GetChangedAnswers compares.
            var (current, overrideValue) = (Heading.GetAnswerText(answer, false), Heading.GetAnswerText(answer, true));
            return new OverrideChangeViewModel
            {
                Quarter = quarter,
                QuarterText = _GetQuarterText(quarter),
                ItemName = answer.Heading.Htext ?? "",
                ItemNameDisplayHtml = WebUtility.HtmlEncode(answer.Heading.Htext ?? ""),
                CurrentValue = current,
                OverrideValue = overrideValue,
                ChangeDisplayHtml = $"{_Display(current)} &rarr; {_Display(overrideValue)}",
                Revert = new RevertOverrideChangeDTO { AgencyId = agencyId, ReportId = reportId, SectionId = answer.Question.SectionId, ChangedAnswerQuestionId = answer.QuestionId, ChangedAnswerHeadingId = answer.HeadingId }
            };
        }

        /// <summary>
        /// One item per question: its changed answers and, when it was sent back, the send-back
        /// item and its note; in the report's order.
        /// </summary>
        private List<OverrideItemViewModel> _GetItems(int agencyId, int reportId, List<Answer> changes, List<SendBackItem> sendBackItems)
        {
            // A question appears once even when it has both changed answers and a send-back item;
            // a sent-back question with no change yet still gets an item, with an empty change
            // list.
            var questionIds = changes.Select(a => a.QuestionId).Concat(sendBackItems.Select(s => s.QuestionId)).Distinct().ToList();
            // Section and part are loaded because the ordering and the names below read them.
            var questions = _context.Questions.Include(q => q.Section).ThenInclude(s => s!.Part).Where(q => questionIds.Contains(q.QuestionId)).ToList();
            // Initiatives made under the override have no question, so each becomes its own item
            // under an "Initiatives" part, with a single "Created" change whose revert disposes
            // the initiative.
            var initiatives = _GetCreatedInitiatives(agencyId, reportId).Select(i => new OverrideItemViewModel
            {
                PartName = "Initiatives",
                SectionName = "",
                ItemName = i.InitiativeName ?? "",
                ItemNameDisplayHtml = WebUtility.HtmlEncode(i.InitiativeName ?? ""),
                LinkHref = $"/Auth/ReportSection?reportId={reportId}&initiativeId={i.Id}",
                Changes = [new OverrideChangeViewModel { ItemName = "Initiative", CurrentValue = "", OverrideValue = "Created", ChangeDisplayHtml = "Created",
                    Revert = new RevertOverrideChangeDTO { AgencyId = agencyId, ReportId = reportId, CreatedInitiativeId = i.Id } }]
            });
            // Questions are sorted as the report shows them: part LinkOrder, then section order,
            // then question order. Initiative items always follow the questions.
            return questions
                .OrderBy(q => q.Section!.Part.LinkOrder).ThenBy(q => q.Section!.Sorder).ThenBy(q => q.Qorder)
                .Select(q =>
                {
                    // The first send-back item of the question on this override marks the item as
                    // sent back and supplies the State Office note.
                    var sendBackItem = sendBackItems.FirstOrDefault(s => s.QuestionId == q.QuestionId);
                    return new OverrideItemViewModel
                    {
                        PartName = q.Section!.Part.LinkName ?? q.Section.Part.Ptext ?? "",
                        PartOrder = q.Section.Part.LinkOrder,
                        SectionName = q.Section.Sname ?? "",
                        SectionOrder = q.Section.Sorder,
                        ItemName = q.Qtext ?? "",
                        ItemNameDisplayHtml = WebUtility.HtmlEncode(q.Qtext ?? ""),
                        IsSendBackChange = sendBackItem != null,
                        SendBackItemId = sendBackItem?.Id,
                        MelbenexNote = sendBackItem?.MelbenexNote ?? "",
                        QuestionId = q.QuestionId,
                        LinkHref = $"/Auth/ReportSection?sectionId={q.SectionId}",
                        Changes = changes.Where(a => a.QuestionId == q.QuestionId).OrderBy(a => a.Heading.Horder).Select(a => _GetChange(a, agencyId, reportId)).ToList()
                    };
                }).Concat(initiatives).ToList();
        }

        /// <summary>
        /// Sorted by name, so every agency list in the views reads alphabetically.
        /// </summary>
        private static List<AgencyDTO> _ToAgencyDTOs(IEnumerable<Agency> agencies) =>
            agencies.OrderBy(a => a.AgencyName).Select(a => new AgencyDTO { AgencyId = a.AgencyId, AgencyName = a.AgencyName }).ToList();

        /// <summary>
        /// Central state and permission calculation: StartOverride, DiscardOverride, _Submit and
        /// SendToAgencyForReview test the Can... and SubmitToAgencyAvailable flags set here before
        /// acting, so changing a flag changes who may do what.
        /// </summary>
        private OverrideViewModel _GetOverrideViewModel(int agencyId, int reportId, bool forSysAdminView, User user)
        {
            // The State Office view is refused to anyone but a system administrator before any
            // data is loaded.
            if (forSysAdminView) _RequireSystemAdmin(user);
            var agency = _context.Agencies.Single(a => a.AgencyId == agencyId);
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            var o = _GetOverride(agencyId, reportId);
            // An override that is inactive or missing counts as neither active nor pending.
            var (active, pending) = (o?.Status == (int)OverrideStatus.Active, o?.Status == (int)OverrideStatus.PendingMelbenexReview);
            var quarter = _GetOverrideQuarter(report);
            // The quarter counts as submitted when the agency's submission-dates row has a date
            // for it; no row means not submitted.
            var submitted = _context.VWReportSubmissionDates.SingleOrDefault(v => v.AgencyId == agencyId && v.ReportId == reportId)?.GetSubmissionDate(quarter) != null;
            var isExecutiveDirector = user.IsUserType(UserTypeEnum.ExecutiveDirector);
            var isLocalAdmin = user.IsUserType(UserTypeEnum.LocalAdministrator);
            var delegation = user.ReportSubmissionDelegation == true;
            // An aggregate read-only user is never treated as belonging to the agency, so gets
            // none of the agency's actions.
            var ownAgency = user.AgencyId == agencyId && !user.IsUserType(UserTypeEnum.AggregateReadonly);
            // Start and discard are open to the executive director, a local administrator or a
            // user with submission delegation. Submitting straight to the State Office needs the
            // executive director or delegation; other users of the agency may only hand the
            // override to the executive director.
            var mayOverride = ownAgency && (isExecutiveDirector || isLocalAdmin || delegation);
            // Without an override there is nothing to compare, so no query is made.
            var changes = o == null ? [] : _GetChangedAnswers(agencyId, reportId);
            var sendBackItems = o == null ? [] : _context.SendBackItems.Where(s => s.OverrideId == o.OverrideId).ToList();

            // Starting needs no open override or only an inactive one, no admin lock, an agency
            // that reports on this report, and a quarter that is submitted or past its lock date.
            // Example: nothing submitted and a lock date of yesterday allows a start; nothing
            // submitted and a null lock date does not, since comparing null gives false.
            // Discarding is refused once the State Office has sent items to the agency.
            var model = new OverrideViewModel
            {
                OverrideId = o?.OverrideId,
                ReportName = report.Name ?? "",
                AgencyId = agencyId,
                AgencyName = agency.AgencyName ?? "",
                HasActiveOverride = active,
                HasPendingOverride = pending,
                IsApproved = false,
                LoggedInUserIsSystemAdmin = user.IsUserType(UserTypeEnum.SystemAdministrator),
                LoggedInUserIsExecutiveDirector = isExecutiveDirector,
                LoggedInUserIsLocalAdmin = isLocalAdmin,
                ReportSubmissionDelegation = delegation,
                LoggedInUserName = user.GetFullName(),
                CanStartOverride = mayOverride && (o == null || o.Status == (int)OverrideStatus.Inactive) && report.AdminLock != true
                    && agency.IsReportingEntity(reportId) && (submitted || _GetLockDate(report, quarter) < DateTime.Now),
                CanSubmitOverride = ownAgency && active && (isExecutiveDirector || delegation),
                CanSubmitOverrideToExecutiveDirector = ownAgency && active && !(isExecutiveDirector || delegation),
                CanDiscardOverride = mayOverride && active && o!.SentToAgency != true,
                OverrideMessage = o?.MelbenexResponse ?? "",
                OverrideJustification = o?.Justification ?? "",
                SendBackJustification = o?.SendBackJustification ?? "",
                QuartersToSubmit = active || pending ? [_GetQuarterText(quarter)] : [],
                Items = active || pending || forSysAdminView ? _GetItems(agencyId, reportId, changes, sendBackItems) : [],
                HistoryChanges = [],
                OverrideSubmissionFailedReasons = [],
                AgenciesWithIncompleteSendBacks = [],
                AgenciesWithCompleteSendBacks = [],
                SubmitToAgencyAvailable = forSysAdminView && o?.Status == (int)OverrideStatus.Inactive && sendBackItems.Any(),
            };
            // The first matching case wins: pending, then an active send-back, then any active
            // override, then whether one can be started.
            model.NextSteps = pending ? "The override has been submitted and awaits review by the State Office."
                : active && o!.SentToAgency == true ? "The State Office sent items back for review. Change the answers of each item in its section, enter a justification and submit the override."
                : active ? $"Change the answers of the {_GetQuarterText(quarter).ToLowerInvariant()} in the report's sections; each change is listed below. Enter a justification and submit the override to the State Office."
                : model.CanStartOverride ? $"Start an override to change the answers of the submitted {_GetQuarterText(quarter).ToLowerInvariant()}."
                : $"An override can be started by the executive director, a local administrator or a delegated user once the {_GetQuarterText(quarter).ToLowerInvariant()} has been submitted.";
            // Only the State Office view lists the agencies, across the whole report, whose open
            // overrides carry send-back items.
            if (forSysAdminView)
            {
                // Items on approved overrides are left out, so finished send-backs do not keep an
                // agency listed.
                var reportItems = _context.SendBackItems.Where(s => s.ReportId == reportId && s.OverrideId != null
                    && _context.Overrides.Any(x => x.OverrideId == s.OverrideId && x.Status != (int)OverrideStatus.Approved)).ToList();
                var agencyIds = reportItems.Select(s => s.AgencyId).Distinct().ToList();
                var agencies = _context.Agencies.Where(a => agencyIds.Contains(a.AgencyId)).ToList();
                // An agency with at least one item not yet updated is incomplete; one whose items
                // are all updated is complete, so no agency lands in both lists.
                model.AgenciesWithIncompleteSendBacks = _ToAgencyDTOs(agencies.Where(a => reportItems.Any(s => s.AgencyId == a.AgencyId && !s.Updated)));
                model.AgenciesWithCompleteSendBacks = _ToAgencyDTOs(agencies.Where(a => reportItems.Where(s => s.AgencyId == a.AgencyId).All(s => s.Updated)));
            }
            return model;
        }

        /// <summary>
        /// Recorded changes of an approved override, ordered by Id and shown with the same arrow
        /// display as live changes.
        /// </summary>
        private static List<OverrideHistoryChangeViewModel> _GetHistoryChanges(Override o) =>
            o.OverrideHistories.OrderBy(h => h.Id).Select(h => new OverrideHistoryChangeViewModel
            {
                PartName = h.ModuleName,
                SectionName = h.SectionName,
                ItemName = h.ItemName,
                ItemNameDisplayHtml = WebUtility.HtmlEncode(h.ItemName),
                Quarter = (ReportQuarter?)h.Quarter,
                QuarterText = _GetQuarterText((ReportQuarter?)h.Quarter),
                CurrentValue = h.CurrentValue,
                OverrideValue = h.OverrideValue,
                ChangeDisplayHtml = $"{_Display(h.CurrentValue)} &rarr; {_Display(h.OverrideValue)}"
            }).ToList();

        /// <summary>
        /// Clears an answer's override value; an answer made under the override goes.
        /// </summary>
        private void _RevertAnswer(Answer answer)
        {
            // An answer with no submitted value exists only because of the override, so the row is
            // removed; otherwise only the override fields are cleared. Example: submitted 4,
            // override 6 goes back to 4 with no override; submitted empty, override 6 deletes the
            // row.
            if (answer.TypeInt == null && answer.TypeDec == null && string.IsNullOrEmpty(answer.TypeVarChar))
                _context.Answers.Remove(answer);
            else
                (answer.OverrideTypeInt, answer.OverrideTypeDec, answer.OverrideTypeVarChar) = (null, null, null);
        }

        /// <summary>
        /// Stages an alert that the caller's SaveChanges persists. The description is a format
        /// string where {0} is the agency name and {1} the report name, e.g. "{0} submitted an
        /// override of {1}.".
        /// </summary>
        private void _AddAlert(int agencyId, int reportId, AlertType alertType, bool isProgramSpecialistAlert, string alertText, string description)
        {
            var agencyName = _context.Agencies.Where(a => a.AgencyId == agencyId).Select(a => a.AgencyName).Single();
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            _context.Alerts.Add(new Alert
            {
                AgencyId = agencyId,
                AlertType = (int)alertType,
                AlertText = alertText,
                Description = string.Format(description, agencyName, report.Name),
                CreatedDate = DateTime.Now,
                Worked = false,
                Hidden = false,
                IsProgramSpecialistAlert = isProgramSpecialistAlert,
                ReportId = reportId,
                WorkTypeId = report.WorkTypeId,
            });
        }

        #endregion

        #region the agency's override

        /// <summary>
        /// Read-only entry point: the agency is resolved with the usual permission check before the
        /// view is built.
        /// </summary>
        public OverrideViewModel GetOverrideViewModel(int? agencyId, int reportId, bool forSysAdminView, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            return _GetOverrideViewModel(_GetAgencyId(user, agencyId), reportId, forSysAdminView, user);
        }

        public OverrideViewModel StartOverride(int? agencyId, int reportId, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            var id = _GetAgencyId(user, agencyId);
            // Reuses the view's CanStartOverride flag, so the rules that decide whether starting
            // is offered also guard the action.
            if (!_GetOverrideViewModel(id, reportId, false, user).CanStartOverride) throw new Exception("Invalid Permissions");
            // After that check an existing open override can only be inactive; it is reused, so
            // send-back items and the send-back justification already on it stay attached.
            var o = _GetOverride(id, reportId) ?? _AddOverride(id, reportId, OverrideStatus.Active);
            o.Status = (int)OverrideStatus.Active;
            _context.SaveChanges();
            // Rebuilt after saving so the flags reflect the active override; the message then
            // replaces the State Office response in OverrideMessage.
            var model = _GetOverrideViewModel(id, reportId, false, user);
            model.OverrideMessage = "The override has started.";
            return model;
        }

        /// <summary>
        /// Every change goes back to the submitted answer and the override becomes inactive.
        /// </summary>
        public OverrideViewModel DiscardOverride(int? agencyId, int reportId, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            var id = _GetAgencyId(user, agencyId);
            // Allowed only for an active override that the State Office has not sent to the
            // agency.
            if (!_GetOverrideViewModel(id, reportId, false, user).CanDiscardOverride) throw new Exception("Invalid Permissions");
            var o = _GetOverrideWithStatus(id, reportId, OverrideStatus.Active);
            // Reverting restores the submitted values and deletes answers that exist only under
            // the override.
            _GetChangedAnswers(id, reportId).ForEach(_RevertAnswer);
            // Disposed = 1 hides these initiatives from _GetCreatedInitiatives, which skips
            // disposed ones.
            _GetCreatedInitiatives(id, reportId).ForEach(i => i.Disposed = 1);
            // Inactive rather than removed, so the override can be started again later; send-back
            // items and the State Office response are left as they are.
            o.Status = (int)OverrideStatus.Inactive;
            o.Justification = "";
            _context.SaveChanges();
            var model = _GetOverrideViewModel(id, reportId, false, user);
            model.OverrideMessage = "The override was discarded.";
            return model;
        }

        public void SaveOverrideJustification(int? agencyId, int reportId, string justification, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            var id = _GetAgencyId(user, agencyId);
            // Only the user's own agency may write a justification, a system administrator
            // included.
            if (user.AgencyId != id) throw new Exception("Invalid Permissions");
            // The override must be active; a null justification is stored as an empty string, and
            // surrounding spaces are trimmed.
            _GetOverrideWithStatus(id, reportId, OverrideStatus.Active).Justification = justification?.Trim() ?? "";
            _context.SaveChanges();
        }

        /// <summary>
        /// Each answer change named goes back to the submitted answer and the cells that
        /// auto-completes fill in its section are computed again; an initiative made under the
        /// override is disposed.
        /// </summary>
        public OverrideViewModel RevertChanges(int? agencyId, int reportId, List<RevertOverrideChangeDTO> revertOverrideChangeDTOs, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            var id = _GetAgencyId(user, agencyId);
            // As with the justification, only the user's own agency may revert.
            if (user.AgencyId != id) throw new Exception("Invalid Permissions");
            // Called only to fail when the override is not active; its result is not needed.
            _GetOverrideWithStatus(id, reportId, OverrideStatus.Active);
            // Both lists are loaded once and each revert is matched against them, so a DTO naming
            // an unchanged answer or an unknown initiative does nothing.
            var changes = _GetChangedAnswers(id, reportId);
            var initiatives = _GetCreatedInitiatives(id, reportId);
            var sectionIds = new HashSet<int>();
            foreach (var revert in revertOverrideChangeDTOs ?? [])
            {
                // A DTO matches by question and heading, so only that answer's change is reverted.
                var reverted = changes.Where(a => a.QuestionId == revert.ChangedAnswerQuestionId && a.HeadingId == revert.ChangedAnswerHeadingId).ToList();
                reverted.ForEach(_RevertAnswer);
                // Sections are gathered in a set, so auto-completion runs once per section even
                // when several of its answers were reverted.
                sectionIds.UnionWith(reverted.Select(a => (int)a.Question.SectionId!));
                // The same DTO may also name an initiative made under the override, which is
                // disposed.
                initiatives.Where(i => i.Id == revert.CreatedInitiativeId).ToList().ForEach(i => i.Disposed = 1);
            }
            // Saved first, so StoreAutoCompletedAnswers runs after the reverted answers are in the
            // database.
            _context.SaveChanges();
            foreach (var sectionId in sectionIds)
                _reportSectionService.StoreAutoCompletedAnswers(sectionId, reportId, userLoginGuid);
            return _GetOverrideViewModel(id, reportId, false, user);
        }

        /// <summary>
        /// Reasons the override can't be submitted: it needs a justification, a change or a
        /// sent-back item, every sent-back question updated and every changed section valid.
        /// </summary>
        private List<string> _GetSubmissionFailedReasons(Override o, Report report)
        {
            var reasons = new List<string>();
            // A blank or whitespace-only justification fails, e.g. "   ".
            if (string.IsNullOrWhiteSpace(o.Justification)) reasons.Add("Enter a justification for the override.");
            var changes = _GetChangedAnswers(o.AgencyId, o.ReportId);
            var sendBackItems = _context.SendBackItems.Where(s => s.OverrideId == o.OverrideId).ToList();
            // A send-back item or a created initiative counts as content, so an override with only
            // those passes this test.
            if (!changes.Any() && !sendBackItems.Any() && !_GetCreatedInitiatives(o.AgencyId, o.ReportId).Any()) reasons.Add("The override changes no answer.");
            // Every send-back item must have Updated set; a single item not updated blocks
            // submission.
            if (sendBackItems.Any(s => !s.Updated)) reasons.Add("Update the answers of every item the State Office sent back.");
            // Only sections that hold changed answers are checked for validity.
            var sectionIds = changes.Select(a => (int)a.Question.SectionId!).Distinct().ToList();
            var quarter = (int)_GetOverrideQuarter(report);
            // A section fails when its SectionModified row for the agency and quarter has Valid
            // false or null; a section with no row adds no reason. Each failing row adds its own
            // message with the section name.
            reasons.AddRange(_context.SectionModifieds.Include(m => m.Section)
                .Where(m => m.AgencyId == o.AgencyId && m.Quarter == quarter && sectionIds.Contains(m.SectionId) && m.Valid != true).ToList()
                .Select(m => $"{m.Section.Sname}: correct the section's errors."));
            return reasons;
        }

        /// <summary>
        /// Shared by both submit actions: toExecutiveDirector chooses which permission flag applies
        /// and whether the override goes to the State Office or the executive director is only
        /// alerted.
        /// </summary>
        private OverrideViewModel _Submit(int? agencyId, int reportId, Guid userLoginGuid, bool toExecutiveDirector)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            var id = _GetAgencyId(user, agencyId);
            // The view is built first so its flags can be checked and so it can carry the failure
            // reasons back.
            var model = _GetOverrideViewModel(id, reportId, false, user);
            if (!(toExecutiveDirector ? model.CanSubmitOverrideToExecutiveDirector : model.CanSubmitOverride)) throw new Exception("Invalid Permissions");
            var o = _GetOverrideWithStatus(id, reportId, OverrideStatus.Active);
            var reasons = _GetSubmissionFailedReasons(o, _context.Reports.Single(r => r.ReportId == reportId));
            // With any reason nothing is saved and the override stays active.
            if (reasons.Any())
            {
                model.OverrideSubmissionFailedReasons = reasons;
                return model;
            }
            // Handing the override to the executive director only adds an alert; the status stays
            // Active, so the executive director can then submit it.
            if (toExecutiveDirector)
                _AddAlert(id, reportId, AlertType.ExecutiveDirectorOverrideAlert, false, "Override Ready to Submit", "The override of {1} for {0} is ready for the executive director to submit.");
            else
            {
                // Pending review takes it out of the agency's hands, since the submit, discard and
                // start flags all need an override that is active, inactive or absent.
                o.Status = (int)OverrideStatus.PendingMelbenexReview;
                _AddAlert(id, reportId, AlertType.MelbenexOverrideRecieved, true, "Override Received", "{0} submitted an override of {1}.");
                // The agency's open returned, send-back and executive-director alerts for this
                // report are marked worked.
                _alertService.SetReportAlertsOfTypeWorked(id, AlertType.AgencyOverrideReturned, reportId);
                _alertService.SetReportAlertsOfTypeWorked(id, AlertType.AgencySendBackReviewNeeded, reportId);
                _alertService.SetReportAlertsOfTypeWorked(id, AlertType.ExecutiveDirectorOverrideAlert, reportId);
            }
            // One save persists the status and the new alert.
            _context.SaveChanges();
            model = _GetOverrideViewModel(id, reportId, false, user);
            model.OverrideMessage = toExecutiveDirector ? "The executive director was alerted to submit the override." : "The override was submitted to the State Office for review.";
            return model;
        }

        /// <summary>
        /// Submits to the State Office; requires CanSubmitOverride.
        /// </summary>
        public OverrideViewModel SubmitOverride(int? agencyId, int reportId, Guid userLoginGuid) => _Submit(agencyId, reportId, userLoginGuid, false);

        /// <summary>
        /// Only alerts the executive director; requires CanSubmitOverrideToExecutiveDirector.
        /// </summary>
        public OverrideViewModel SubmitOverrideToExecutiveDirector(int? agencyId, int reportId, Guid userLoginGuid) => _Submit(agencyId, reportId, userLoginGuid, true);

        #endregion

        #region the State Office's review

        /// <summary>
        /// Builds the State Office review screen: agencies with pending and with active overrides
        /// of the report and, when an agency is named, that agency's full override view.
        /// </summary>
        private ReviewOverrideViewModel _GetReviewOverrideViewModel(int? agencyId, int reportId, User user)
        {
            _RequireSystemAdmin(user);
            // All overrides of the report are loaded once with their agencies; inactive and
            // approved ones appear in neither list.
            var overrides = _context.Overrides.Include(o => o.Agency).Where(o => o.ReportId == reportId).ToList();
            var model = new ReviewOverrideViewModel
            {
                ReportName = _context.Reports.Where(r => r.ReportId == reportId).Select(r => r.Name).Single() ?? "",
                AgenciesWithPendingOverrides = _ToAgencyDTOs(overrides.Where(o => o.Status == (int)OverrideStatus.PendingMelbenexReview).Select(o => o.Agency)),
                AgenciesWithActiveOverrides = overrides.Where(o => o.Status == (int)OverrideStatus.Active).OrderBy(o => o.Agency.AgencyName)
                    .Select(o => new ActiveOverrideAgencyViewModel { AgencyId = o.AgencyId, AgencyName = o.Agency.AgencyName ?? "", IsSendBack = o.SentToAgency == true }).ToList(),
            };
            // The selected view is built whatever the agency's override status is, including none,
            // in spite of the property name.
            if (agencyId != null && agencyId != 0)
                model.SelectedAgencyPendingOverride = _GetOverrideViewModel(agencyId.Value, reportId, true, user);
            return model;
        }

        public ReviewOverrideViewModel GetReviewOverrideViewModel(int? agencyId, int reportId, Guid userLoginGuid) =>
            _GetReviewOverrideViewModel(agencyId, reportId, _GetLoggedInUser(userLoginGuid));

        /// <summary>
        /// The override values become the answers, each change is kept as override history and the
        /// quarter is submitted again.
        /// </summary>
        public ReviewOverrideViewModel ApproveOverride(ApproveOverrideDTO approveOverride, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            _RequireSystemAdmin(user);
            var (agencyId, reportId) = (approveOverride.AgencyId, approveOverride.ReportId);
            // Approval applies only to an override that is pending review.
            var o = _GetOverrideWithStatus(agencyId, reportId, OverrideStatus.PendingMelbenexReview);
            // Loaded so each history row can point at the send-back item of its question, which
            // the send-back report later reads.
            var sendBackItems = _context.SendBackItems.Where(s => s.OverrideId == o.OverrideId).ToList();
            foreach (var answer in _GetChangedAnswers(agencyId, reportId))
            {
                // The history row is written before the values are copied, so CurrentValue still
                // holds the submitted value and OverrideValue the new one; then the override value
                // moves into the submitted fields and the override fields are cleared. Example:
                // submitted 10, override 12 gives history 10 → 12 and an answer of 12.
                o.OverrideHistories.Add(new OverrideHistory
                {
                    ModuleName = answer.Question.Section!.Part.LinkName ?? answer.Question.Section.Part.Ptext ?? "",
                    SectionName = answer.Question.Section.Sname ?? "",
                    ItemName = $"{answer.Question.Qtext}: {answer.Heading.Htext}",
                    Quarter = (int?)_GetHeadingQuarter(answer.Heading),
                    CurrentValue = Heading.GetAnswerText(answer, false),
                    OverrideValue = Heading.GetAnswerText(answer, true),
                    SendBackItemId = sendBackItems.FirstOrDefault(s => s.QuestionId == answer.QuestionId)?.Id,
                });
                (answer.TypeInt, answer.TypeDec, answer.TypeVarChar) = (answer.OverrideTypeInt, answer.OverrideTypeDec, answer.OverrideTypeVarChar);
                (answer.OverrideTypeInt, answer.OverrideTypeDec, answer.OverrideTypeVarChar) = (null, null, null);
            }
            // Initiatives made under the override are recorded as created; clearing
            // IsOverrideInitiative makes them ordinary initiatives and drops them from
            // _GetCreatedInitiatives.
            foreach (var initiative in _GetCreatedInitiatives(agencyId, reportId))
            {
                o.OverrideHistories.Add(new OverrideHistory { ModuleName = "Initiatives", SectionName = "", ItemName = initiative.InitiativeName ?? "", CurrentValue = "", OverrideValue = "Created" });
                initiative.IsOverrideInitiative = null;
            }
            // Override values equal to the submitted ones are no change; they are cleared too.
            foreach (var answer in _context.Answers.Where(a => a.AgencyId == agencyId && a.ReportId == reportId && (a.OverrideTypeInt != null || a.OverrideTypeDec != null || a.OverrideTypeVarChar != null)))
                (answer.OverrideTypeInt, answer.OverrideTypeDec, answer.OverrideTypeVarChar) = (null, null, null);
            // Once Approved, _GetOverride no longer returns this row, so the agency's next
            // override is a new row.
            o.Status = (int)OverrideStatus.Approved;
            o.ApprovalDate = DateTime.Now;
            o.ApprovedByUserId = user.UserId;
            o.MelbenexResponse = approveOverride.Message?.Trim() ?? "";
            // The State Office's received-override alert for this agency and report is closed.
            _alertService.SetReportAlertsOfTypeWorked(agencyId, AlertType.MelbenexOverrideRecieved, reportId);
            // Saved before resubmission, so the new answer values are in place when the quarter is
            // submitted again.
            _context.SaveChanges();

            var report = _context.Reports.Single(r => r.ReportId == reportId);
            // Resubmits the same quarter the override changed, for the approving user.
            _reportSubmissionService.SubmitReportViaOverrideSubmission(report, _GetOverrideQuarter(report), _context.Agencies.Single(a => a.AgencyId == agencyId), user);
            var model = _GetReviewOverrideViewModel(agencyId, reportId, user);
            model.SuccessMessage = "The override was approved.";
            // Tells the caller to produce the agency's full report.
            model.GenerateFullReportForAgency = true;
            return model;
        }

        /// <summary>
        /// The override becomes active again for the agency, with the message and the send-back
        /// items the State Office added.
        /// </summary>
        public ReviewOverrideViewModel SendBackOverride(SendBackOverrideDTO sendBackOverride, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            _RequireSystemAdmin(user);
            var (agencyId, reportId) = (sendBackOverride.AgencyId, sendBackOverride.ReportId);
            // Only a pending override can be sent back; it returns to Active so the agency can
            // edit and resubmit it, and SentToAgency is left as it was.
            var o = _GetOverrideWithStatus(agencyId, reportId, OverrideStatus.PendingMelbenexReview);
            o.Status = (int)OverrideStatus.Active;
            o.MelbenexResponse = sendBackOverride.Message?.Trim() ?? "";
            // The agency is alerted, and the State Office's received alert is marked worked.
            _AddAlert(agencyId, reportId, AlertType.AgencyOverrideReturned, false, "Override Returned", "The State Office sent the override of {1} back to {0}.");
            _alertService.SetReportAlertsOfTypeWorked(agencyId, AlertType.MelbenexOverrideRecieved, reportId);
            _context.SaveChanges();
            var model = _GetReviewOverrideViewModel(agencyId, reportId, user);
            model.SuccessMessage = "The override was sent back to the agency.";
            return model;
        }

        public void SaveSendBackJustification(int? agencyId, int reportId, string justification, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            _RequireSystemAdmin(user);
            var id = _GetAgencyId(user, agencyId);
            // A justification can be written before the agency has any override: an inactive one
            // is made to hold it, and a later start reuses it.
            var o = _GetOverride(id, reportId) ?? _AddOverride(id, reportId, OverrideStatus.Inactive);
            o.SendBackJustification = justification?.Trim() ?? "";
            _context.SaveChanges();
        }

        /// <summary>
        /// The question is sent back on the agency's override that is not approved; one is made,
        /// inactive, when the agency has none.
        /// </summary>
        public string AddSendBackItem(AddSendBackItemDTO addSendBackItem, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            _RequireSystemAdmin(user);
            var dto = addSendBackItem;
            // Single throws when the question does not exist.
            var question = _context.Questions.Include(q => q.Section).ThenInclude(s => s!.Part).Single(q => q.QuestionId == dto.QuestionId);
            // Keeps a question from another report from being attached.
            if (question.Section!.Part.ReportId != dto.ReportId) throw new Exception("The question is not in the report");
            // Items attach to the open override whatever its status, active and pending included.
            var o = _GetOverride(dto.AgencyId, dto.ReportId) ?? _AddOverride(dto.AgencyId, dto.ReportId, OverrideStatus.Inactive);
            // Saved first so a newly added override has its generated OverrideId before the
            // duplicate check and the new item use it.
            _context.SaveChanges();
            // One item per question per override: a repeat returns a message and adds nothing.
            if (_context.SendBackItems.Any(s => s.OverrideId == o.OverrideId && s.QuestionId == dto.QuestionId))
                return $"\"{question.Qtext}\" is already sent back.";
            // Updated starts false; the submit check needs it true before the override can be
            // submitted.
            _context.SendBackItems.Add(new SendBackItem { AgencyId = dto.AgencyId, ReportId = dto.ReportId, QuestionId = dto.QuestionId, OverrideId = o.OverrideId, MelbenexNote = "", Updated = false });
            _context.SaveChanges();
            return $"\"{question.Qtext}\" was added to the send-back items.";
        }

        public OverrideViewModel RemoveSendBackItem(RemoveSendBackItemDTO removeSendBackItem, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            _RequireSystemAdmin(user);
            var dto = removeSendBackItem;
            // The item is taken from the agency's open override; items of approved overrides are
            // not touched.
            var o = _GetOverride(dto.AgencyId, dto.ReportId);
            // RemoveRange takes every matching item, though AddSendBackItem allows at most one per
            // question.
            _context.SendBackItems.RemoveRange(_context.SendBackItems.Where(s => s.OverrideId == o!.OverrideId && s.QuestionId == dto.QuestionId));
            _context.SaveChanges();
            // Returns the State Office view so the agency's item list is refreshed.
            return _GetOverrideViewModel(dto.AgencyId, dto.ReportId, true, user);
        }

        /// <summary>
        /// The note goes on the agency's send-back item of the question that is not yet approved.
        /// </summary>
        public string SaveSendBackItemMelbenexNote(SaveSendBackItemMelbenexNoteDTO saveSendBackItemMelbenexNote, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            _RequireSystemAdmin(user);
            var dto = saveSendBackItemMelbenexNote;
            // Matched by agency and question among items of overrides not yet approved, taking the
            // newest by Id; First throws when there is none. The report is not part of the match.
            var item = _context.SendBackItems.Where(s => s.AgencyId == dto.AgencyId && s.QuestionId == dto.QuestionId
                    && _context.Overrides.Any(o => o.OverrideId == s.OverrideId && o.Status != (int)OverrideStatus.Approved))
                .OrderByDescending(s => s.Id).First();
            // A null note is stored as an empty string; the saved, trimmed note is returned for
            // display.
            item.MelbenexNote = dto.MelbenexNote?.Trim() ?? "";
            _context.SaveChanges();
            return item.MelbenexNote;
        }

        /// <summary>
        /// The items waiting on an inactive override go to the agency: the override becomes
        /// active, as a send-back, and the agency is alerted.
        /// </summary>
        public OverrideViewModel SendToAgencyForReview(int? agencyId, int reportId, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            var id = _GetAgencyId(user, agencyId);
            // The flag needs a system administrator, an inactive override and at least one
            // send-back item on it, so the override read below exists.
            if (!_GetOverrideViewModel(id, reportId, true, user).SubmitToAgencyAvailable) throw new Exception("There are no send-back items to send to the agency");
            var o = _GetOverride(id, reportId)!;
            o.Status = (int)OverrideStatus.Active;
            // SentToAgency makes the agency's next steps describe a send-back and blocks
            // discarding.
            o.SentToAgency = true;
            o.DateSentToAgency = DateTime.Now;
            // The agency is alerted that a review is needed.
            _AddAlert(id, reportId, AlertType.AgencySendBackReviewNeeded, false, "Send-Back Review Needed", "The State Office sent items of {1} back to {0} for review.");
            _context.SaveChanges();
            var model = _GetOverrideViewModel(id, reportId, true, user);
            model.OverrideMessage = "The send-back items were sent to the agency.";
            return model;
        }

        /// <summary>
        /// Approved overrides of the report: an administrator picks among the agencies that have
        /// any (the first when none is named); anyone else sees their own agency's.
        /// </summary>
        public ApprovedOverridesViewModel GetApprovedOverridesViewModel(int? agencyId, int reportId, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            var isSystemAdmin = user.IsUserType(UserTypeEnum.SystemAdministrator);
            var approved = _context.Overrides.Include(o => o.Agency).Include(o => o.ApprovedByUser).Include(o => o.OverrideHistories)
                .Where(o => o.ReportId == reportId && o.Status == (int)OverrideStatus.Approved).ToList();
            // An administrator sees every agency with an approved override; anyone else sees only
            // their own, and only if it has one.
            var agencies = _ToAgencyDTOs(approved.Select(o => o.Agency).DistinctBy(a => a.AgencyId).Where(a => isSystemAdmin || a.AgencyId == user.AgencyId));
            // Example: an administrator naming no agency, with approved overrides at agencies A
            // and B, gets A, the first by name; with none at all, their own agency. A named
            // agency, or any non-administrator, goes through _GetAgencyId, which refuses another
            // agency to non-administrators.
            var id = isSystemAdmin && (agencyId == null || agencyId == 0) ? agencies.FirstOrDefault()?.AgencyId ?? user.AgencyId : _GetAgencyId(user, agencyId);
            var reportName = _context.Reports.Where(r => r.ReportId == reportId).Select(r => r.Name).Single() ?? "";
            // Each approved override becomes a read-only view, newest approval first, with its
            // recorded changes and no live items.
            return new ApprovedOverridesViewModel
            {
                ReportName = reportName,
                AgencyName = _context.Agencies.Where(a => a.AgencyId == id).Select(a => a.AgencyName).Single() ?? "",
                LoggedInUserIsSystemAdministrator = isSystemAdmin,
                LoggedInUserAgencyId = user.AgencyId,
                AgenciesWithApprovedOverrides = agencies,
                Overrides = approved.Where(o => o.AgencyId == id).OrderByDescending(o => o.ApprovalDate).Select(o => new OverrideViewModel
                {
                    OverrideId = o.OverrideId,
                    ReportName = reportName,
                    AgencyId = o.AgencyId,
                    AgencyName = o.Agency.AgencyName ?? "",
                    IsApproved = true,
                    ApprovalDate = o.ApprovalDate,
                    ApprovedBy = o.ApprovedByUser?.GetFullName() ?? "",
                    OverrideJustification = o.Justification,
                    OverrideMessage = o.MelbenexResponse,
                    SendBackJustification = o.SendBackJustification,
                    Items = [],
                    HistoryChanges = _GetHistoryChanges(o),
                }).ToList()
            };
        }

        #endregion

        #region send-back report

        /// <summary>
        /// Every item sent back in the report, agency by agency, with the changes of its question
        /// on the agency's override; an item is complete once its answers were updated.
        /// </summary>
        private SendBackReportViewModel _GetSendBackReportViewModel(int reportId)
        {
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            // Every item of the report, on approved, open or inactive overrides alike.
            var items = _context.SendBackItems.Where(s => s.ReportId == reportId).ToList();
            var questionIds = items.Select(s => s.QuestionId).Distinct().ToList();
            var questions = _context.Questions.Include(q => q.Section).ThenInclude(s => s!.Part).Where(q => questionIds.Contains(q.QuestionId)).ToList();
            var agencyIds = items.Select(s => s.AgencyId).Distinct().ToList();
            var agencies = _context.Agencies.Where(a => agencyIds.Contains(a.AgencyId)).ToList();
            // Overrides are loaded with their history so items of approved overrides can show the
            // changes recorded at approval.
            var overrides = _context.Overrides.Include(o => o.OverrideHistories).Where(o => o.ReportId == reportId && agencyIds.Contains(o.AgencyId)).ToList();
            // Changed answers are queried once per agency and reused for each of its items.
            var changes = agencyIds.ToDictionary(id => id, id => _GetChangedAnswers(id, reportId));
            // Running number of the items in their final sort order, starting at 1.
            var index = 0;
            return new SendBackReportViewModel
            {
                ReportYear = report.StartDate?.Year ?? 0,
                Items = items.OrderBy(s => agencies.Single(a => a.AgencyId == s.AgencyId).AgencyName).ThenBy(s => s.Id).Select(s =>
                {
                    var question = questions.Single(q => q.QuestionId == s.QuestionId);
                    var o = overrides.FirstOrDefault(x => x.OverrideId == s.OverrideId);
                    // For an approved override the changes come from history rows linked to this
                    // item at approval; otherwise, including an item with no matching override,
                    // they are the current changed answers of its question, compared live.
                    var itemChanges = o?.Status == (int)OverrideStatus.Approved
                        ? o.OverrideHistories.Where(h => h.SendBackItemId == s.Id).Select(h => new SendBackReportChangeViewModel { ItemName = h.ItemName, OldValue = h.CurrentValue, NewValue = h.OverrideValue })
                        : changes[s.AgencyId].Where(a => a.QuestionId == s.QuestionId).Select(a => new SendBackReportChangeViewModel { ItemName = a.Heading.Htext ?? "", OldValue = Heading.GetAnswerText(a, false), NewValue = Heading.GetAnswerText(a, true) });
                    return new SendBackReportItemViewModel
                    {
                        AgencyName = agencies.Single(a => a.AgencyId == s.AgencyId).AgencyName ?? "",
                        Index = ++index,
                        ModuleName = question.Section!.Part.LinkName ?? question.Section.Part.Ptext ?? "",
                        ItemName = question.Qtext ?? "",
                        MelbenexNote = s.MelbenexNote ?? "",
                        IsComplete = s.Updated,
                        Changes = itemChanges.ToList()
                    };
                }).ToList()
            };
        }

        /// <summary>
        /// A spreadsheet of the send-back report: a row per item, then a row per change of it.
        /// </summary>
        private string _GenerateSendBackReport(int reportId, User user)
        {
            // Only system administrators may produce the report, whether it is downloaded or
            // emailed.
            _RequireSystemAdmin(user);
            var model = _GetSendBackReportViewModel(reportId);
            XSSFWorkbook book = new XSSFWorkbook();
            // One sheet named with the report's start year; a report with no start date gives 0.
            ISheet sheet = book.CreateSheet($"Send-Back Items {model.ReportYear}");
            string[] headers = ["#", "Agency", "Module", "Item", "State Office Note", "Complete", "Changed", "Old Value", "New Value"];
            IRow header = sheet.CreateRow(0);
            for (int i = 0; i < headers.Length; i++)
            {
                header.CreateCell(i).SetCellValue(headers[i]);
                // Widths are in 1/256ths of a character: 2500, about 10 characters, for "#" and
                // "Complete"; 8000, about 31 characters, for the rest.
                sheet.SetColumnWidth(i, i is 0 or 5 ? 2500 : 8000);
            }
            // Row 0 holds the headers, so data starts at row 1.
            int rowNum = 1;
            foreach (var item in model.Items)
            {
                // An item row fills columns 0 to 5; each of its changes then gets a row of its own
                // below it, filling only columns 6 to 8. Example: an item with two changes takes
                // three rows.
                IRow row = sheet.CreateRow(rowNum++);
                row.CreateCell(0).SetCellValue(item.Index);
                row.CreateCell(1).SetCellValue(item.AgencyName);
                row.CreateCell(2).SetCellValue(item.ModuleName);
                row.CreateCell(3).SetCellValue(item.ItemName);
                row.CreateCell(4).SetCellValue(item.MelbenexNote);
                row.CreateCell(5).SetCellValue(item.IsComplete ? "Yes" : "No");
                foreach (var change in item.Changes)
                {
                    IRow changeRow = sheet.CreateRow(rowNum++);
                    changeRow.CreateCell(6).SetCellValue(change.ItemName);
                    changeRow.CreateCell(7).SetCellValue(change.OldValue);
                    changeRow.CreateCell(8).SetCellValue(change.NewValue);
                }
            }
            // Written under DirectoryRoot/uploads, or the system temp folder when the setting is
            // missing; CreateDirectory does nothing when the folder already exists.
            var directory = Path.Combine(_configuration.GetValue<string>("DirectoryRoot") ?? Path.GetTempPath(), "uploads");
            Directory.CreateDirectory(directory);
            // The GUID in N format, 32 hex digits, keeps two exports of the same report from
            // overwriting each other.
            var path = Path.Combine(directory, $"SendBackReport-{reportId}-{Guid.NewGuid():N}.xlsx");
            // The stream is closed before the path is returned, so the file is complete when it is
            // reopened for download or attached.
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                book.Write(stream);
            }
            return path;
        }

        /// <summary>
        /// The caller owns the returned stream and must dispose it.
        /// </summary>
        public FileStream DownloadSendBackReport(int reportId, Guid userLoginGuid)
        {
            // The permission check happens inside _GenerateSendBackReport, before the file is
            // written.
            string path = _GenerateSendBackReport(reportId, _GetLoggedInUser(userLoginGuid));
            // DeleteOnClose removes the file once the download has been sent.
            return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None, 4096, FileOptions.DeleteOnClose);
        }

        public void EmailSendBackReport(int reportId, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            // The spreadsheet is generated with the same administrator check and sent only to the
            // requesting user's own address.
            string path = _GenerateSendBackReport(reportId, user);
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            // The attachment is the freshly written file, flagged for deletion once sent, and the
            // report's WorkTypeId goes with the email.
            _emailService.SendEmail(new EmailParams
            {
                Recipients = new List<string> { user.Email },
                Subject = "Send-Back Report",
                ToName = user.GetFullName(),
                Body = "The Send-Back Report of " + report.Name + " is attached.",
                AttachmentPaths = new List<string> { path },
                DeleteAttachmentsAfterSending = true,
                Signature = true,
                WorkTypeId = report.WorkTypeId,
            });
        }

        #endregion
    }
}

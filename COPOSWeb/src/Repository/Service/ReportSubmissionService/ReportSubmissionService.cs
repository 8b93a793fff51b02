/*
 * Builds the submission panel and per-section status lists for one agency's report, and records
 * that agency's submission of a quarter. Each public entry first resolves the logged-in user and
 * the agency that user may act for. It then picks the quarter through the section service, which
 * takes account of an active override. Completeness comes from the status groups, which compare
 * section save records against completion records. SubmitReport rebuilds the view model and writes
 * only when the submit button would be enabled, then rebuilds the model so the caller sees the
 * submitted state.
 */
using System.Net;
using COPOSWeb.Enums;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.ReportStatus;
using COPOSWeb.Repository.ViewModel.ReportSubmission;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.ReportSubmissionService
{
    /// <summary>
    /// An agency submits a quarter (or its target numbers) once every section that takes answers
    /// in that quarter is complete; the submission is a row in the quarter's submitted table.
    /// </summary>
    public class ReportSubmissionService : IReportSubmissionService
    {
        private readonly COPOSWebContext _context;
        /// <summary>
        /// Supplies the validation quarter that every method here reports and submits against.
        /// </summary>
        private readonly IReportSectionService _reportSectionService;

        public ReportSubmissionService(COPOSWebContext context, IReportSectionService reportSectionService)
        {
            _context = context;
            _reportSectionService = reportSectionService;
        }

        /// <summary>
        /// Throws instead of returning null, so every public method can rely on having a user.
        /// </summary>
        private User _GetLoggedInUser(Guid userLoginGuid)
        {
            var loggedInUser = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            if (loggedInUser == null) throw new Exception("User Not Found");
            return loggedInUser;
        }

        private static int _GetAgencyId(User user, int? agencyId)
        {
            // Null or 0 means the user's own agency. For example, a user in agency 5 passing null
            // gets 5. Passing 7 is allowed only for system administrators or aggregate-readonly
            // users; anyone else gets an exception.
            if (agencyId == null || agencyId == 0) return user.AgencyId;
            if (agencyId != user.AgencyId && !user.IsUserType(UserTypeEnum.SystemAdministrator) && !user.IsUserType(UserTypeEnum.AggregateReadonly))
                throw new Exception("Invalid Permissions");
            return agencyId.Value;
        }

        /// <summary>
        /// Quarters other than Target print their enum name, for example First gives "First
        /// Quarter".
        /// </summary>
        private static string _GetQuarterText(ReportQuarter quarter) => quarter == ReportQuarter.Target ? "Target Numbers" : $"{quarter} Quarter";

        /// <summary>
        /// A target lock date counts only when the report marks it applicable; otherwise null comes
        /// back, which the submission check treats as never locked. Unmatched quarter values fall
        /// through to the fourth quarter's date.
        /// </summary>
        private static DateTime? _GetLockDate(Report report, ReportQuarter quarter) => quarter switch
        {
            ReportQuarter.Target => report.TargetLockDateApplicable ? report.TargetLockDate : null,
            ReportQuarter.First => report.Quarter1LockDate,
            ReportQuarter.Second => report.Quarter2LockDate,
            ReportQuarter.Third => report.Quarter3LockDate,
            _ => report.Quarter4LockDate,
        };

        private (ReportQuarter Quarter, bool HasActiveOverride) _GetQuarter(Report report, int agencyId)
        {
            // The override must match both agency and report and be in Active status.
            var hasActiveOverride = _context.Overrides.Any(o => o.AgencyId == agencyId && o.ReportId == report.ReportId && o.Status == (int)OverrideStatus.Active);
            // The flag is returned alongside the quarter so the caller can keep submission open
            // past the lock date.
            return (_reportSectionService.GetValidationQuarter((ReportQuarter)report.CurrentQuarter, hasActiveOverride, report.Quarter4LockDate), hasActiveOverride);
        }

        /// <summary>
        /// One group per part with a status item per section, then the agency's initiatives. A
        /// section applies in a quarter when it has a column for that quarter (or for none); it is
        /// complete when its last save for the quarter was valid and completed it. Initiative
        /// reports are yearly, so they apply in the fourth quarter.
        /// </summary>
        private List<ReportStatusGroupViewModel> _GetStatusGroups(Report report, int agencyId, ReportQuarter quarter)
        {
            // Sections are sorted by part link order, then section order. GroupBy keeps
            // first-appearance order in memory, so parts and their items keep that order.
            var sections = _context.Sections.Include(s => s.Part).Include(s => s.Headings)
                .Where(s => s.Part.ReportId == report.ReportId).OrderBy(s => s.Part.LinkOrder).ThenBy(s => s.Sorder).ToList();
            var sectionIds = sections.Select(s => s.SectionId).ToList();
            // Save records are limited to the quarter. Completion records are not, so the date
            // comparison below decides whether a completion still covers the latest save.
            var modifieds = _context.SectionModifieds.Where(m => m.AgencyId == agencyId && m.Quarter == (int)quarter && sectionIds.Contains(m.SectionId)).ToList();
            var completeds = _context.SectionCompleteds.Where(m => m.AgencyId == agencyId && sectionIds.Contains(m.SectionId)).ToList();
            // IsComplete is forced false when the item does not apply. Status text is chosen in
            // this order: Not Applicable, Complete, In Progress, Not Started.
            ReportStatusItemViewModel Item(string url, string name, bool applicable, bool complete, bool started) => new()
            {
                Url = url, Linkname = name, IsApplicable = applicable, IsComplete = applicable && complete,
                StatusText = !applicable ? "Not Applicable" : complete ? "Complete" : started ? "In Progress" : "Not Started"
            };
            var groups = sections.GroupBy(s => s.Part).Select(part => new ReportStatusGroupViewModel
            {
                Name = part.Key.Ptext ?? "",
                Items = part.Select(s =>
                {
                    // If several records match a section, the first one returned is used.
                    var modified = modifieds.FirstOrDefault(m => m.SectionId == s.SectionId);
                    var completed = completeds.FirstOrDefault(m => m.SectionId == s.SectionId);
                    // The quarter's integer value is compared against heading question types. Any
                    // heading for that quarter, for no quarter, or of the generic checkbox list
                    // type makes the section apply.
                    var applicable = s.Headings.Any(h => h.QuestionType == (int)quarter || h.QuestionType == (int)QuestionTypeEnum.None || h.QuestionType == (int)QuestionTypeEnum.GenericCheckboxList);
                    // Complete needs a valid save and a completion dated no earlier than it. For
                    // example, a valid save at 10:00 with a completion at 09:00 shows In Progress.
                    // The link name falls back to the section name, then to empty.
                    return Item($"/Auth/ReportSection?reportId={report.ReportId}&agencyId={agencyId}&sectionId={s.SectionId}", s.LinkName ?? s.Sname ?? "",
                        applicable, modified?.Valid == true && completed != null && completed.Date >= modified.Date, modified != null);
                }).ToList()
            }).ToList();

            // Disposed initiatives are left out. The Initiatives group is added only when one
            // remains, so agencies without initiatives get no such group.
            var initiatives = _context.M3CommunityLevelInitiatives.Where(i => i.AgencyId == agencyId && i.Disposed != 1).OrderBy(i => i.InitiativeName).ToList();
            if (initiatives.Any())
            {
                var initiativeIds = initiatives.Select(i => i.Id).ToList();
                var lastSaves = _context.M3CommunityReportModifieds.Where(m => m.ReportId == report.ReportId && initiativeIds.Contains(m.InitiativeId)).ToList();
                groups.Add(new ReportStatusGroupViewModel
                {
                    Name = "Initiatives",
                    Items = initiatives.Select(i =>
                    {
                        // Only the most recent save for the initiative decides its status.
                        var lastSave = lastSaves.Where(m => m.InitiativeId == i.Id).MaxBy(m => m.Date);
                        // Initiatives apply only in the fourth quarter and only when the project
                        // year for this report is above zero.
                        return Item($"/Auth/ReportSection?reportId={report.ReportId}&agencyId={agencyId}&initiativeId={i.Id}", i.InitiativeName ?? "",
                            quarter == ReportQuarter.Fourth && i.GetProjectYear(report) > 0, lastSave?.Valid == 1, lastSave != null);
                    }).ToList()
                });
            }
            return groups;
        }

        /// <summary>
        /// Resolves the user from the login guid, then builds the model with the overload below.
        /// </summary>
        public ReportSubmissionViewModel GetReportSubmissionViewModel(int reportId, int? agencyId, Guid userLoginGuid) =>
            GetReportSubmissionViewModel(reportId, agencyId, _GetLoggedInUser(userLoginGuid));

        /// <summary>
        /// Submission is open while the agency reports on the report, the report isn't locked by an
        /// administrator and the quarter's lock date hasn't passed (an active override keeps it
        /// open). The executive director, a delegated user or a system administrator submits.
        /// </summary>
        public ReportSubmissionViewModel GetReportSubmissionViewModel(int reportId, int? agencyId, User user)
        {
            var agencyIdValue = _GetAgencyId(user, agencyId);
            // Single throws if the agency or report id has no row.
            var agency = _context.Agencies.Single(a => a.AgencyId == agencyIdValue);
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            var (quarter, hasActiveOverride) = _GetQuarter(report, agency.AgencyId);
            var quarterText = _GetQuarterText(quarter);
            // No row in the submission-date view means the quarter counts as not submitted.
            var submittedDate = _context.VWReportSubmissionDates.SingleOrDefault(v => v.AgencyId == agency.AgencyId && v.ReportId == reportId)?.GetSubmissionDate(quarter);
            // Flattens every group, initiatives included; only applicable items that are not
            // complete block submission.
            var incomplete = _GetStatusGroups(report, agency.AgencyId, quarter).SelectMany(g => g.Items).Where(i => i.IsApplicable && !i.IsComplete).ToList();
            var canSubmit = user.IsUserType(UserTypeEnum.ExecutiveDirector) || user.IsUserType(UserTypeEnum.SystemAdministrator) || user.ReportSubmissionDelegation == true;
            // A null lock date makes the comparison false, so submission stays open. For example,
            // a lock date of yesterday with no active override closes it. Section names in the
            // popup are HTML-encoded before they are placed in the markup.
            var model = new ReportSubmissionViewModel
            {
                SubmissionAvailable = agency.IsReportingEntity(reportId) && report.AdminLock != true && (hasActiveOverride || !(_GetLockDate(report, quarter) < DateTime.Now)),
                ReportValid = !incomplete.Any(),
                ReportSubmitted = submittedDate != null,
                LoggedInUserCanApproveStandards = user.IsUserType(UserTypeEnum.ExecutiveDirector) || user.OsApprovalDelegation == true,
                ConfirmationMessage = $"By submitting, you confirm that the {quarterText.ToLowerInvariant()} of {report.Name} for {agency.AgencyName} are complete and correct. Once submitted, they can only be changed through an override.",
                PopupHtml = incomplete.Any() ? "<p>These sections are not complete:</p><ul>" + string.Concat(incomplete.Select(i => $"<li>{WebUtility.HtmlEncode(i.Linkname)}: {i.StatusText}</li>")) + "</ul>" : "",
            };
            // The full report is offered only once the quarter has been submitted.
            model.GenerateFullReport = model.ReportSubmitted;
            // All four conditions must hold. A submitted quarter disables the button, so the same
            // quarter is not submitted twice through this path.
            model.SubmissionButtonEnabled = model.SubmissionAvailable && model.ReportValid && !model.ReportSubmitted && canSubmit;
            model.SubmissionButtonText = model.ReportSubmitted ? $"{quarterText} Submitted" : $"Submit {quarterText}";
            // The tooltip shows the first failing reason in this order: submitted, closed,
            // incomplete, not permitted. It is empty when the button is enabled.
            model.SubmissionButtonTooltip = model.ReportSubmitted ? $"Submitted on {submittedDate:MM/dd/yyyy}."
                : !model.SubmissionAvailable ? "Submission is closed for this report."
                : !model.ReportValid ? "Complete every section before submitting."
                : !canSubmit ? "Only the executive director or a user the director delegates can submit." : "";
            return model;
        }

        public ReportSubmissionViewModel SubmitReport(int reportId, int? agencyId, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            var model = GetReportSubmissionViewModel(reportId, agencyId, user);
            // When submission is not allowed, the unchanged model is returned and nothing is
            // written.
            if (!model.SubmissionButtonEnabled) return model;
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            var agencyIdValue = _GetAgencyId(user, agencyId);
            var agency = _context.Agencies.Single(a => a.AgencyId == agencyIdValue);
            // The quarter is resolved the same way as in the model, so the row written matches the
            // quarter that was checked.
            SubmitReportViaOverrideSubmission(report, _GetQuarter(report, agency.AgencyId).Quarter, agency, user);
            // Rebuilding after the save makes ReportSubmitted true and the button show the
            // submitted text and date.
            return GetReportSubmissionViewModel(reportId, agencyId, user);
        }

        /// <summary>
        /// Records the quarter as submitted now by the user, with its transaction log entry.
        /// </summary>
        public void SubmitReportViaOverrideSubmission(Report report, ReportQuarter quarter, Agency agency, User user)
        {
            // One timestamp is shared by the submitted row and the log entry.
            var (agencyId, reportId, now) = (agency.AgencyId, report.ReportId, DateTime.Now);
            switch (quarter)
            {
                case ReportQuarter.Target:
                    // An existing row for this agency and report is reused and overwritten, so
                    // calling this again updates the user and date instead of adding a row.
                    var target = _context.TargetNumbersSubmitteds.Find(agencyId, reportId) ?? _context.TargetNumbersSubmitteds.Add(new TargetNumbersSubmitted { AgencyId = agencyId, ReportId = reportId }).Entity;
                    (target.UserId, target.Date) = (user.UserId, now);
                    break;
                case ReportQuarter.First:
                    var first = _context.Quarter1Submitteds.Find(agencyId, reportId) ?? _context.Quarter1Submitteds.Add(new Quarter1Submitted { AgencyId = agencyId, ReportId = reportId }).Entity;
                    (first.UserId, first.Date) = (user.UserId, now);
                    break;
                case ReportQuarter.Second:
                    var second = _context.Quarter2Submitteds.Find(agencyId, reportId) ?? _context.Quarter2Submitteds.Add(new Quarter2Submitted { AgencyId = agencyId, ReportId = reportId }).Entity;
                    (second.UserId, second.Date) = (user.UserId, now);
                    break;
                case ReportQuarter.Third:
                    var third = _context.Quarter3Submitteds.Find(agencyId, reportId) ?? _context.Quarter3Submitteds.Add(new Quarter3Submitted { AgencyId = agencyId, ReportId = reportId }).Entity;
                    (third.UserId, third.Date) = (user.UserId, now);
                    break;
                // Fourth, and any value not matched above, writes the fourth-quarter row.
                default:
                    var fourth = _context.Quarter4Submitteds.Find(agencyId, reportId) ?? _context.Quarter4Submitteds.Add(new Quarter4Submitted { AgencyId = agencyId, ReportId = reportId }).Entity;
                    (fourth.UserId, fourth.Date) = (user.UserId, now);
                    break;
            }
            var transactionType = quarter switch
            {
                ReportQuarter.Target => TransactionType.TargetNumbersSubmitted,
                ReportQuarter.First => TransactionType.FirstQuarterActualsSubmitted,
                ReportQuarter.Second => TransactionType.SecondQuarterActualsSubmitted,
                ReportQuarter.Third => TransactionType.ThirdQuarterActualsSubmitted,
                _ => TransactionType.FourthQuarterActualsSubmitted,
            };
            // The user is recorded as both the subject and the performer of the transaction, and
            // the report name goes into the notes.
            _context.TransactionLogs.Add(new TransactionLog { UserId = user.UserId, AgencyId = agencyId, PerformedById = user.UserId, TransactionMsgId = (int)transactionType, DateTime = now, Notes = report.Name, WorkTypeId = report.WorkTypeId });
            // A single save commits the submitted row and the log entry together.
            _context.SaveChanges();
        }

        public ReportStatusViewModel GetReportStatusViewModel(int reportId, int? agencyId, int? quarter, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            var agencyIdValue = _GetAgencyId(user, agencyId);
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            // An explicit quarter is cast and used as given; without one, the override-aware
            // validation quarter is used.
            var reportQuarter = quarter == null ? _GetQuarter(report, agencyIdValue).Quarter : (ReportQuarter)quarter;
            return new ReportStatusViewModel
            {
                QuarterText = _GetQuarterText(reportQuarter),
                ReportYear = report.StartDate?.Year ?? 0,
                CurrentQuarter = report.CurrentQuarter,
                IsWorkPlanReportYear = _context.WorkPlanAllocations.Any(w => w.ReportId == reportId),
                Groups = _GetStatusGroups(report, agencyIdValue, reportQuarter)
            };
        }

        /// <summary>
        /// For system administrators: each reporting agency (the state office's own aside) with
        /// its executive director and the date it submitted the quarter.
        /// </summary>
        public AdminReportStatusViewModel GetAdminReportStatusViewModel(int reportId, int? quarter, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            if (!user.IsUserType(UserTypeEnum.SystemAdministrator)) throw new Exception("Invalid Permissions");
            // Without an explicit quarter, this uses the report's current quarter directly, with
            // no override adjustment.
            var reportQuarter = (ReportQuarter)(quarter ?? _context.Reports.Single(r => r.ReportId == reportId).CurrentQuarter);
            // Directors are loaded once. Each agency shows its first matching active director, or
            // an empty name if none is found.
            var directors = _context.Users.Where(u => u.UserTypeId == (int)UserTypeEnum.ExecutiveDirector && u.Active == true && u.Disposed != true).ToList();
            // The view rows are materialised before projection, so GetSubmissionDate runs in
            // memory for each agency.
            return new AdminReportStatusViewModel
            {
                QuarterName = _GetQuarterText(reportQuarter),
                Agencies = _context.VWReportSubmissionDates.Where(v => v.ReportId == reportId && v.AgencyIsReportingEntity && !v.AgencyIsMelbenex).OrderBy(v => v.AgencyName).ToList()
                    .Select(v => new AdminReportStatusAgencyViewModel
                    {
                        AgencyName = v.AgencyName,
                        ExecutiveDirectorName = directors.FirstOrDefault(d => d.AgencyId == v.AgencyId)?.GetFullName() ?? "",
                        Date = v.GetSubmissionDate(reportQuarter)
                    }).ToList()
            };
        }
    }
}

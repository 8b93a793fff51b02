/*
 * Builds the dashboard model for a CSBG report and saves the signed-in user's contact details.
 * GetDashboardViewModel checks which agency may be viewed and picks one of three models: not
 * supported, statewide or agency. It then fills the header fields that every model shares. The
 * agency path pulls together several parts: submission periods from the report's lock dates and
 * the submission view, organizational standards joined to compliance statuses, and twelve months
 * of board history. The newest month of that history and the period list then feed the
 * needs-attention rows. The statewide path loads each agency's rows once into memory and counts
 * per agency from those lists.
 */
using COPOSWeb.Enums;
using COPOSWeb.ExtensionMethods;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.Dashboard;
using Microsoft.EntityFrameworkCore;
using static COPOSWeb.Repository.ViewModel.Dashboard.AdminDashboardAgencySummaryViewModel;

namespace COPOSWeb.Repository.Service.DashboardService
{
    /// <summary>
    /// A system administrator sees the statewide dashboard and an agency user (or an administrator
    /// masquerading as an agency) the agency's. Both cover the CSBG report: an aggregate read-only
    /// user, or a report of another work type, gets the not-supported dashboard.
    /// </summary>
    public class DashboardService : IDashboardService, IDisposable
    {
        /// <summary>
        /// The injected context behind every query here; Dispose disposes it, so the service must
        /// not be used after disposal.
        /// </summary>
        private readonly COPOSWebContext _context;

        public DashboardService(COPOSWebContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Disposes the context the constructor received, which also ends that context for any
        /// other holder of the same instance.
        /// </summary>
        public void Dispose()
        {
            _context.Dispose();
        }

        private User _GetLoggedInUser(Guid userLoginGuid)
        {
            // Looks the user up through the login guid and turns a missing user into an exception,
            // so callers never get null back.
            var loggedInUser = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            if (loggedInUser == null) throw new Exception("User Not Found");
            return loggedInUser;
        }

        /// <summary>
        /// A report that isn't quarterly has its target numbers, a mid-range and a full-year report.
        /// </summary>
        private static List<ReportQuarter> _GetQuarters(Report report) => report.QuarterlyReport == true
            ? new List<ReportQuarter> { ReportQuarter.Target, ReportQuarter.First, ReportQuarter.Second, ReportQuarter.Third, ReportQuarter.Fourth }
            : new List<ReportQuarter> { ReportQuarter.Target, ReportQuarter.Second, ReportQuarter.Fourth };

        /// <summary>
        /// Target is always "Target Numbers". On a quarterly report the other periods become
        /// "{quarter} Quarter", for example "First Quarter". Otherwise Second reads "Mid-Range" and
        /// Fourth "Full Year", and any other value falls back to the quarter wording.
        /// </summary>
        private static string _GetQuarterName(Report report, ReportQuarter quarter) =>
            quarter == ReportQuarter.Target ? "Target Numbers"
            : report.QuarterlyReport == true ? $"{quarter} Quarter"
            : quarter == ReportQuarter.Second ? "Mid-Range" : quarter == ReportQuarter.Fourth ? "Full Year" : $"{quarter} Quarter";

        /// <summary>
        /// The Target period has a due date only when TargetLockDateApplicable is set. The default
        /// arm serves Fourth and any value not listed.
        /// </summary>
        private static DateTime? _GetDueDate(Report report, ReportQuarter quarter) => quarter switch
        {
            ReportQuarter.Target => report.TargetLockDateApplicable ? report.TargetLockDate : null,
            ReportQuarter.First => report.Quarter1LockDate,
            ReportQuarter.Second => report.Quarter2LockDate,
            ReportQuarter.Third => report.Quarter3LockDate,
            _ => report.Quarter4LockDate,
        };

        /// <summary>
        /// Compares the start with three months before onDate; with onDate 31 March the cutoff is
        /// 31 December, so a start of 30 December counts as older. A null start makes the
        /// comparison false, so that vacancy never counts as old.
        /// </summary>
        private static bool _VacancyIsOlderThanThreeMonths(DateTime? startDate, DateTime onDate) => startDate < onDate.AddMonths(-3);

        public IDashboardViewModel GetDashboardViewModel(int reportId, int? agencyId, bool isMasquerading, User user)
        {
            // A null or zero agency id means the user's own agency.
            int id = agencyId is null or 0 ? user.AgencyId : agencyId.Value;
            // Only a system administrator may view another agency; the check runs before any
            // agency data is loaded.
            if (id != user.AgencyId && !user.IsUserType(UserTypeEnum.SystemAdministrator)) throw new Exception("Invalid Permissions");
            // Single throws when no agency has the id.
            var agency = _context.Agencies.Single(a => a.AgencyId == id);
            var report = _context.Reports.SingleOrDefault(r => r.ReportId == reportId);

            IDashboardViewModel dashboard;
            // A missing report gives a null WorkTypeId, which differs from CSBG and so leads to
            // the not-supported dashboard. An aggregate read-only user gets that dashboard
            // whatever the report.
            if (user.IsUserType(UserTypeEnum.AggregateReadonly) || report?.WorkTypeId != (int)WorkTypeEnum.CSBG)
                dashboard = new DashboardNotSupportedViewModel();
            else if (user.IsUserType(UserTypeEnum.SystemAdministrator) && !isMasquerading)
                dashboard = _GetAdminDashboardViewModel(report);
            else
                dashboard = _GetAgencyDashboardViewModel(report, agency);

            // The fields from here on are set on every kind of dashboard, the not-supported one
            // included, and fall back to empty text or zero when the report is missing.
            dashboard.ShowAlerts = !user.IsUserType(UserTypeEnum.AggregateReadonly);
            dashboard.ReportName = report?.Name ?? "";
            dashboard.CurrentQuarter = report?.CurrentQuarter ?? 0;
            // CurrentQuarter is cast to ReportQuarter to choose the period name with the same
            // rules as the period list.
            dashboard.QuarterText = report == null ? "" : _GetQuarterName(report, (ReportQuarter)report.CurrentQuarter);
            dashboard.UserName = user.GetFullName();
            dashboard.UserType = _context.UserTypes.Where(t => t.Id == user.UserTypeId).Select(t => t.UserTypeName).SingleOrDefault() ?? "";
            dashboard.UserPhone = user.Phone ?? "";
            dashboard.UserExt = user.Ext ?? "";
            dashboard.UserEmail = user.Email ?? "";
            dashboard.ShowLocalAdminInstructions = !isMasquerading && user.IsUserType(UserTypeEnum.LocalAdministrator);
            dashboard.ShowExecutiveDirectorInstructions = !isMasquerading && user.IsUserType(UserTypeEnum.ExecutiveDirector);
            dashboard.LoggedInUserIsExecutiveDirector = user.IsUserType(UserTypeEnum.ExecutiveDirector);
            dashboard.WorkTypeId = report?.WorkTypeId;
            dashboard.CrisisContactName = agency.CrisisContact ?? "";
            dashboard.CrisisContactPhone = agency.CrisisPhone ?? "";
            dashboard.CrisisContactEmail = agency.CrisisEmail ?? "";
            return dashboard;
        }

        /// <summary>
        /// Builds the agency view. It gets the periods with their due and submission dates, the
        /// standards grouped by goal and category, the board history, and then the needs-attention
        /// rows and the other report statuses from those results.
        /// </summary>
        private AgencyDashboardViewModel _GetAgencyDashboardViewModel(Report report, Agency agency)
        {
            // At most one submission-date row per agency and report is expected; when it is
            // missing, every period's SubmissionDate stays null.
            var submissionDates = _context.VWReportSubmissionDates.SingleOrDefault(v => v.AgencyId == agency.AgencyId && v.ReportId == report.ReportId);
            var quarterlySubmissions = _GetQuarters(report).Select(q =>
            {
                var dueDate = _GetDueDate(report, q);
                // Whole days from today to the due date. With the due date on the 10th and today
                // the 13th, daysUntilDue is -3, so DaysOverdue is 3. A period with no due date
                // gets 0 for both.
                int daysUntilDue = dueDate == null ? 0 : (dueDate.Value.Date - DateTime.Today).Days;
                return new AgencyDashboardQuarterlySubmissionViewModel
                {
                    QuarterlyReportName = _GetQuarterName(report, q),
                    Quarter = (int)q,
                    CurrentQuarter = report.CurrentQuarter,
                    ReportId = report.ReportId,
                    DueDate = dueDate,
                    SubmissionDate = submissionDates?.GetSubmissionDate(q),
                    DaysUntilDue = daysUntilDue,
                    DaysOverdue = -daysUntilDue,
                    AgencyIsReportingEntity = agency.IsReportingEntity(report.ReportId),
                };
            }).ToList();

            // The agency's standards are the set of its kind, private or public.
            var statuses = _context.VWStandardComplianceStatuses.Where(s => s.AgencyId == agency.AgencyId).ToList().ToDictionary(s => s.StandardId);
            // Goals, categories and standards are loaded in full and then filtered in memory. A
            // category is kept only when it has standards of the agency's kind, and a goal only
            // when it has at least one standard.
            var osGoals = _context.OsGoals.Include(g => g.OsCategories).ThenInclude(c => c.OsStandards).OrderBy(g => g.GoalOrder).ToList().Select(g =>
            {
                var categories = g.OsCategories.OrderBy(c => c.CategoryOrder).Select(c => new AgencyDashboardOsCategoryViewModel
                {
                    CategoryName = c.CategoryName,
                    OsStandards = c.OsStandards.Where(s => s.Private == agency.IsPrivate).OrderBy(s => s.StandardOrder).Select(s =>
                    {
                        // With no status row for the standard, status stays null, so met, awaiting
                        // approval, expiry and days are all null.
                        statuses.TryGetValue(s.StandardId, out var status);
                        return new AgencyDashboardOsStandardViewModel
                        {
                            StandardId = s.StandardId,
                            StandardText = s.Text,
                            StandardNumberText = s.ShortText,
                            StandardIsMet = status?.StandardIsMet,
                            StandardAwaitingApproval = status?.AwaitingApproval,
                            StandardIsRequired = s.Required,
                            StandardExpires = status?.Expires,
                            ExpirationDate = status?.ExpirationDate,
                            DaysUntilExpiration = status?.DaysUntilExpiration,
                        };
                    }).ToList()
                }).Where(c => c.OsStandards.Any()).ToList();
                return new AgencyDashboardOsGoalViewModel
                {
                    GoalText = g.GoalText,
                    OsCategories = categories,
                    StandardsMet = categories.Sum(c => c.OsStandards.Count(s => s.StandardIsMet == true)),
                    StandardsCount = categories.Sum(c => c.OsStandards.Count),
                };
            }).Where(g => g.StandardsCount > 0).ToList();

            // Twelve months, oldest first; Last() below is the current month, which gives the
            // board row of the needs-attention list.
            var boardHistories = GetAgencyDashboardBoardHistoryViewModels(agency, 12);
            return new AgencyDashboardViewModel
            {
                AgencyId = agency.AgencyId,
                AgencyName = agency.AgencyName,
                QuarterlySubmissions = quarterlySubmissions,
                BoardHistories = boardHistories,
                OsGoals = osGoals,
                MaxStandardsInCategory = osGoals.SelectMany(g => g.OsCategories).Select(c => c.OsStandards.Count).DefaultIfEmpty(0).Max(),
                NeedsAttention = _GetNeedsAttentionViewModel(report, quarterlySubmissions, osGoals, boardHistories.Last()),
                OtherReportStatuses = _GetOtherReportStatuses(report, agency),
            };
        }

        /// <summary>
        /// Rows with something to do: the report's periods due and not submitted, the standards not
        /// met or running out within 90 days, and board vacancies open more than three months.
        /// </summary>
        private AgencyDashboardNeedsAttentionViewModel _GetNeedsAttentionViewModel(Report report, List<AgencyDashboardQuarterlySubmissionViewModel> quarterlySubmissions,
            List<AgencyDashboardOsGoalViewModel> osGoals, AgencyDashboardBoardHistoryViewModel currentBoard)
        {
            // The Reports row takes periods that the agency reports on, that are not submitted and
            // that are not after the current quarter; a period is red once past due. The standards
            // row takes required standards not met, plus standards expiring within 90 days. A null
            // DaysUntilExpiration fails the 90-day test. An expiring standard that is met shows
            // green.
            var rows = new List<NeedsAttentionRowViewModel>
            {
                new() { HeaderText = "Reports", Items = quarterlySubmissions
                    .Where(q => q.AgencyIsReportingEntity && q.SubmissionDate == null && q.Quarter <= q.CurrentQuarter)
                    .Select(q => new NeedsAttentionItemViewModel { LinkText = q.QuarterlyReportName, Href = "/Auth/StatusReport", DueDate = q.DueDate, IsRed = q.DaysOverdue > 0,
                        ReportId = report.ReportId, ReportName = report.Name, ReportYear = report.StartDate?.Year }).ToList() },
                new() { HeaderText = "Organizational Standards", Items = osGoals.SelectMany(g => g.OsCategories).SelectMany(c => c.OsStandards)
                    .Where(s => (s.StandardIsRequired == true && s.StandardIsMet != true) || (s.StandardExpires == true && s.DaysUntilExpiration <= 90))
                    .Select(s => new NeedsAttentionItemViewModel { LinkText = $"{s.StandardNumberText} {s.StandardText}".Trim(), Href = $"/Auth/OrganizationalStandards?StandardId={s.StandardId}",
                        DueDate = s.ExpirationDate, IsGreen = s.StandardIsMet == true, IsRed = s.StandardIsMet != true }).ToList() },
                new() { HeaderText = "Board", Items = currentBoard.HasVacancyOlderThanThreeMonths
                    ? new List<NeedsAttentionItemViewModel> { new() { LinkText = "Board vacancies open more than three months", Href = "/Auth/BoardAndKeyStaffManagement", IsRed = true } }
                    : new List<NeedsAttentionItemViewModel>() },
            };
            // Headings with no items are dropped, so an agency with nothing to do gets an empty
            // list of rows.
            return new AgencyDashboardNeedsAttentionViewModel { Rows = rows.Where(r => r.Items.Any()).ToList() };
        }

        /// <summary>
        /// The work plan and the agency questionnaire of the report: green once submitted, red when
        /// overdue.
        /// </summary>
        private List<AgencyDashboardOtherReportStatusViewModel> _GetOtherReportStatuses(Report report, Agency agency)
        {
            // The newest submission by highest Id stands for the agency's work plan.
            var workPlan = _context.WorkPlanSubmissions.Where(s => s.AgencyId == agency.AgencyId && s.ReportId == report.ReportId).OrderByDescending(s => s.Id).FirstOrDefault();
            // The due date comes from the allocation linked to that submission. When there is no
            // submission, or it has no allocation, it comes from the earliest-due allocation
            // released to agencies.
            var workPlanDueDate = _context.WorkPlanAllocations
                .Where(a => a.ReportId == report.ReportId && (workPlan != null && workPlan.WorkPlanAllocationId != null ? a.Id == workPlan.WorkPlanAllocationId : a.ReleasedToAgencies == true))
                .OrderBy(a => a.DueDate).Select(a => a.DueDate).FirstOrDefault();
            var questionnaire = _context.AgencyQuestionnaireStatuses.SingleOrDefault(s => s.AgencyId == agency.AgencyId && s.ReportId == report.ReportId);

            // The submission date is shown only once submitted. The class is green when submitted
            // and red when the due date is before today; a null due date fails that test, so the
            // class stays empty.
            AgencyDashboardOtherReportStatusViewModel Status(string name, DateTime? dueDate, DateTime? submissionDate, bool submitted, string statusText) => new()
            {
                Name = name,
                DueDate = dueDate.ToShortDateString(""),
                SubmissionDate = submitted ? submissionDate.ToShortDateString("") : "",
                CssClass = submitted ? "green" : dueDate < DateTime.Today ? "red" : "",
                ToolTip = statusText,
            };
            // No submission row counts as NotStarted. A missing questionnaire row leaves its
            // status null, and its tooltip then reads "NotStarted".
            var workPlanStatus = (WorkPlanStatus?)workPlan?.Status ?? WorkPlanStatus.NotStarted;
            var questionnaireStatus = (AgencyQuestionnaireStatusEnum?)questionnaire?.Status;
            return new List<AgencyDashboardOtherReportStatusViewModel>
            {
                Status("Work Plan", workPlanDueDate, workPlan?.SubmissionDate, workPlanStatus is WorkPlanStatus.Submitted or WorkPlanStatus.Processed, workPlanStatus.ToString()),
                Status("Agency Questionnaire", report.AgencyQuestionnaireDueDate, questionnaire?.SubmissionDate,
                    questionnaireStatus is AgencyQuestionnaireStatusEnum.Submitted or AgencyQuestionnaireStatusEnum.Accepted, questionnaireStatus?.ToString() ?? "NotStarted"),
            };
        }

        /// <summary>
        /// The statewide view over the agencies that report on the report, the state agency aside.
        /// </summary>
        private AdminDashboardViewModel _GetAdminDashboardViewModel(Report report)
        {
            // Starts from the report's submission-date rows for reporting agencies whose
            // AgencyIsMelbenex flag is not set; these rows decide which agencies are counted.
            var submissionDates = _context.VWReportSubmissionDates.Where(v => v.ReportId == report.ReportId && v.AgencyIsReportingEntity && !v.AgencyIsMelbenex).ToList();
            var agencyIds = submissionDates.Select(d => d.AgencyId).ToList();
            // Disposed agencies are removed. agencyIds and the submission rows are then narrowed
            // to the agencies that remain, so every later count uses the same set.
            var agencies = _context.Agencies.Where(a => agencyIds.Contains(a.AgencyId) && a.Disposed != true).OrderBy(a => a.AgencyName).ToList();
            agencyIds = agencies.Select(a => a.AgencyId).ToList();
            submissionDates = submissionDates.Where(d => agencyIds.Contains(d.AgencyId)).ToList();
            var agencyIsPrivate = agencies.ToDictionary(a => a.AgencyId, a => a.IsPrivate);
            // Statuses are matched to each agency's private or public kind in memory through the
            // dictionary. The lookup cannot miss, because the query already limited statuses to
            // agencyIds.
            var statuses = _context.VWStandardComplianceStatuses.Where(s => agencyIds.Contains(s.AgencyId)).ToList()
                .Where(s => s.Private == agencyIsPrivate[s.AgencyId]).ToList();
            var vacancies = _context.VWCurrentBoardVacancies.Where(v => agencyIds.Contains(v.AgencyId)).ToList();
            var categories = _context.OsCategories.Include(c => c.Goal).OrderBy(c => c.Goal.GoalOrder).ThenBy(c => c.CategoryOrder).ToList();
            var quarters = _GetQuarters(report);

            // The summary period is the latest of the report's periods whose number is not above
            // CurrentQuarter; the previous report is compared on that same period.
            var quarter = quarters.LastOrDefault(q => (int)q <= report.CurrentQuarter);
            var previousReport = report.PreviousReportId == null ? null : _context.Reports.SingleOrDefault(r => r.ReportId == report.PreviousReportId);
            var previousDates = previousReport == null ? new List<VWReportSubmissionDates>()
                : _context.VWReportSubmissionDates.Where(v => v.ReportId == previousReport.ReportId && v.AgencyIsReportingEntity && !v.AgencyIsMelbenex).ToList();
            // Counts rows with a submission for the period, split by whether it came after r's due
            // date for that period. With no due date the comparison is false, so every submission
            // counts as on time.
            int Submitted(List<VWReportSubmissionDates> dates, Report r, bool late) => dates.Count(d => d.GetSubmissionDate(quarter) != null
                && (d.GetSubmissionDate(quarter) > _GetDueDate(r, quarter)) == late);

            return new AdminDashboardViewModel
            {
                QuarterlySubmission = quarters.Select(q => new AdminDashboardQuarterlySubmissionViewModel
                {
                    QuarterlyReportName = _GetQuarterName(report, q),
                    ReportId = report.ReportId,
                    Quarter = (int)q,
                    CurrentQuarter = report.CurrentQuarter,
                    DueDate = _GetDueDate(report, q),
                    AgenciesSubmittedCount = submissionDates.Count(d => d.GetSubmissionDate(q) != null),
                    AgencyCount = submissionDates.Count,
                }).ToList(),
                StandardCompliance = new AdminDashboardStandardComplianceViewModel
                {
                    StandardsMet = statuses.Count(s => s.StandardIsMet == true),
                    StandardsNotMet = statuses.Count(s => s.StandardIsMet != true),
                },
                BoardMembership = new AdminDashboardBoardMembershipViewModel
                {
                    SeatsFilled = _context.BoardMembers.Count(m => agencyIds.Contains(m.AgencyId) && !m.Disposed),
                    SeatsVacant = vacancies.Count,
                },
                ReportSubmission = new AdminDashboardReportSubmissionViewModel
                {
                    ReportName = $"{report.Name} {_GetQuarterName(report, quarter)}",
                    SubmittedOnTime = Submitted(submissionDates, report, false),
                    SubmittedLate = Submitted(submissionDates, report, true),
                    PreviousReportName = previousReport == null ? "" : $"{previousReport.Name} {_GetQuarterName(previousReport, quarter)}",
                    PreviousReportSubmittedOnTime = previousReport == null ? 0 : Submitted(previousDates, previousReport, false),
                    PreviousReportSubmittedLate = previousReport == null ? 0 : Submitted(previousDates, previousReport, true),
                },
                Categories = categories.Select(c => new OsCategoryDTO(c)).ToList(),
                AgencySummaries = agencies.Select(a =>
                {
                    // Vacancies come from the current-vacancy view and are aged against now.
                    var agencyVacancies = vacancies.Where(v => v.AgencyId == a.AgencyId).ToList();
                    int Vacant(BoardSector sector) => agencyVacancies.Count(v => v.SectorId == (int)sector);
                    bool Old(BoardSector sector) => agencyVacancies.Any(v => v.SectorId == (int)sector && _VacancyIsOlderThanThreeMonths(v.StartDate, DateTime.Now));
                    // Single expects exactly one submission row per kept agency and throws
                    // otherwise.
                    var dates = submissionDates.Single(d => d.AgencyId == a.AgencyId);
                    return new AdminDashboardAgencySummaryViewModel
                    {
                        AgencyName = a.AgencyName,
                        AgencyShortName = a.GetShortName((int)WorkTypeEnum.CSBG),
                        IsPrivateAgency = a.IsPrivate,
                        PublicVacancyCount = Vacant(BoardSector.Public),
                        PrivateVacancyCount = Vacant(BoardSector.Private),
                        LowIncomeVacancyCount = Vacant(BoardSector.LowIncome),
                        PublicVacancyOlderThanThreeMonths = Old(BoardSector.Public),
                        PrivateVacancyOlderThanThreeMonths = Old(BoardSector.Private),
                        LowIncomeVacancyOlderThanThreeMonths = Old(BoardSector.LowIncome),
                        StandardCategoryCompliances = categories.Select(c => new StandardCategoryCompliance
                        {
                            StandardsMet = statuses.Count(s => s.AgencyId == a.AgencyId && s.CategoryId == c.CategoryId && s.StandardIsMet == true),
                            StandardsCount = statuses.Count(s => s.AgencyId == a.AgencyId && s.CategoryId == c.CategoryId),
                        }).ToList(),
                        QuarterlySubmissionStatuses = quarters.Select(q =>
                        {
                            // DaysLate measures from the due date to the submission date, or to
                            // today when nothing is submitted yet. Due on the 1st and submitted on
                            // the 4th gives 3; a negative value means early or not yet due. With
                            // no due date it is null.
                            var dueDate = _GetDueDate(report, q);
                            var submissionDate = dates.GetSubmissionDate(q);
                            return new QuarterlySubmissionStatus
                            {
                                ReportName = _GetQuarterName(report, q),
                                SubmissionDate = submissionDate,
                                DueDate = dueDate,
                                DaysLate = dueDate == null ? null : ((submissionDate ?? DateTime.Today).Date - dueDate.Value.Date).Days,
                                AgencyIsReportingEntity = dates.AgencyIsReportingEntity,
                            };
                        }).ToList(),
                    };
                }).ToList(),
            };
        }

        /// <summary>
        /// One entry a month, oldest first, ending with this one: the seats open at the month's end
        /// (now, for this month) and whether one has been open more than three months. A month
        /// before the agency's first vacancy has no data.
        /// </summary>
        public List<AgencyDashboardBoardHistoryViewModel> GetAgencyDashboardBoardHistoryViewModels(Agency agency, int numMonths)
        {
            // All of the agency's vacancies are loaded once and each month filters them in memory.
            var vacancies = _context.BoardVacancies.Where(v => v.AgencyId == agency.AgencyId).ToList();
            // Month i is now shifted by i + 1 - numMonths months. For numMonths 12 in June, i 0 is
            // the previous July and i 11 is this June.
            return Enumerable.Range(0, numMonths).Select(i => DateTime.Now.AddMonths(i + 1 - numMonths)).Select(month =>
            {
                // The current month is measured at this moment. Earlier months are measured at the
                // day after the month's end, which is the first instant of the next month.
                var date = month.Month == DateTime.Now.Month && month.Year == DateTime.Now.Year ? DateTime.Now : month.GetEndOfMonth().AddDays(1);
                // A vacancy is open when it started by that date and either has no end or ends
                // after it.
                var open = vacancies.Where(v => v.StartDate <= date && (v.EndDate == null || v.EndDate > date)).ToList();
                int Vacant(BoardSector sector) => open.Count(v => v.SectorId == (int)sector);
                bool Old(BoardSector sector) => open.Any(v => v.SectorId == (int)sector && _VacancyIsOlderThanThreeMonths(v.StartDate, date));
                var history = new AgencyDashboardBoardHistoryViewModel
                {
                    Date = month.GetEndOfMonth(),
                    MonthShortName = month.ToString("MMM"),
                    DataExists = vacancies.Any(v => v.StartDate <= date),
                    PublicVacancyCount = Vacant(BoardSector.Public),
                    PrivateVacancyCount = Vacant(BoardSector.Private),
                    LowIncomeVacancyCount = Vacant(BoardSector.LowIncome),
                    VacancyCount = open.Count,
                    HasPublicVacancyOlderThanThreeMonths = Old(BoardSector.Public),
                    HasPrivateVacancyOlderThanThreeMonths = Old(BoardSector.Private),
                    HasLowIncomeVacancyOlderThanThreeMonths = Old(BoardSector.LowIncome),
                };
                // Set after the initializer because it reads the three sector flags computed
                // there.
                history.HasVacancyOlderThanThreeMonths = history.HasPublicVacancyOlderThanThreeMonths || history.HasPrivateVacancyOlderThanThreeMonths || history.HasLowIncomeVacancyOlderThanThreeMonths;
                return history;
            }).ToList();
        }

        /// <summary>
        /// The signed-in user's own contact details.
        /// </summary>
        public void UpdateUserInfo(UserDTO user, Guid userLoginGuid)
        {
            // Throws when the login guid matches no user. The three fields take the DTO's values
            // as given, so a null there clears the stored value.
            var loggedInUser = _GetLoggedInUser(userLoginGuid);
            loggedInUser.Phone = user.Phone;
            loggedInUser.Ext = user.Ext;
            loggedInUser.Email = user.Email;
            _context.SaveChanges();
        }
    }
}

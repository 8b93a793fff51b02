/*
 * Builds the view models for the printed organizational standards reports from the database
 * context. The per-agency reports (monthly, unmet, board) read an agency's compliance status rows
 * of its own kind and match each one to the ordered standard list from _GetStandards. The
 * cross-agency reports (compliance, summary, performance) start from _GetReportingAgencies and
 * count met standards per agency or per standard. The summary and performance reports use the
 * history rows instead of the current statuses. Most queries are loaded with ToList and then
 * grouped, ordered and counted in memory, and the percentages all come from _Percent.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.ViewModel.OsPrintedReport;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.OsReportService
{
    /// <summary>
    /// The printed standards reports (/Auth/PrintReport?osReport=...). The reporting agencies are
    /// those not disposed and not the state office (the agency of the administrators); an agency
    /// counts the standards of its kind (private or public).
    /// </summary>
    public partial class OsReportService
    {
        /// <summary>
        /// Single throws if the agency id is unknown. StandardsMet counts only rows whose
        /// StandardIsMet is true, so a null counts as not met. Each category keeps the goal,
        /// category and standard order of _GetStandards, because in-memory GroupBy keeps the order
        /// in which keys first appear.
        /// </summary>
        public OsMonthlyReportViewModel GetOsMonthlyReportViewModel(int agencyId, bool showDocuments, decimal fontMultiplier)
        {
            var agency = _context.Agencies.Single(a => a.AgencyId == agencyId);
            var statuses = _GetStatuses(agency);
            // Include loads each link's document, so Filename can still be read once the list is
            // in memory; disposed documents are left out.
            var documents = _context.OsStandardDocuments.Include(d => d.Document).Where(d => d.Document.AgencyId == agencyId && !d.Document.Disposed).ToList();
            var standards = _GetStandards(agency.IsPrivate);
            return new OsMonthlyReportViewModel
            {
                AgencyName = agency.AgencyName,
                FontMultiplier = fontMultiplier,
                ShowDocuments = showDocuments,
                StandardsMet = statuses.Count(s => s.StandardIsMet == true),
                TotalStandards = statuses.Count,
                Categories = standards.GroupBy(s => s.Category).Select(c => new OsMonthlyReportCategoryViewModel
                {
                    CategoryName = c.Key.CategoryName,
                    Standards = c.Select(s =>
                    {
                        // Single expects exactly one status row per standard for this agency and
                        // throws when there is none or more than one.
                        var (text, css) = _GetStatusText(statuses.Single(v => v.StandardId == s.StandardId));
                        return new OsMonthlyReportStandardViewModel
                        {
                            StandardShortText = s.ShortText,
                            StandardText = s.Text,
                            StatusCssClass = css,
                            StatusHtml = $"<span class=\"{css}\">{text}</span>",
                            Documents = documents.Where(d => d.StandardId == s.StandardId).OrderBy(d => d.Document.Filename)
                                .Select(d => new OsMonthlyReportDocumentViewModel { Filename = d.Document.Filename, DocumentUrl = "/api/OsDocument/DownloadOsDocument?documentId=" + d.DocumentId }).ToList()
                        };
                    }).ToList()
                }).ToList()
            };
        }

        /// <summary>
        /// Unmet means StandardIsMet is not true, so false and null both count. Standards are
        /// grouped first by goal and then by category; both levels keep the order of _GetStandards.
        /// </summary>
        public UnmetStandardsReportViewModel GetUnmetStandardsReportViewModel(int agencyId, int userId, decimal fontMultiplier)
        {
            var agency = _context.Agencies.Single(a => a.AgencyId == agencyId);
            var unmetIds = _GetStatuses(agency).Where(s => s.StandardIsMet != true).Select(s => s.StandardId).ToList();
            return new UnmetStandardsReportViewModel
            {
                AgencyName = agency.AgencyName,
                UserName = _context.Users.Single(u => u.UserId == userId).GetFullName(),
                FontMultiplier = fontMultiplier,
                Goals = _GetStandards(agency.IsPrivate).Where(s => unmetIds.Contains(s.StandardId)).GroupBy(s => s.Category.Goal).Select(g => new UnmetStandardsGoalViewModel
                {
                    GoalName = g.Key.GoalText,
                    Categories = g.GroupBy(s => s.Category).Select(c => new UnmetStandardsCategoryViewModel
                    {
                        CategoryName = c.Key.CategoryName,
                        UnmetStandards = c.Select(s => new UnmetStandardsStandardViewModel { StandardShortText = s.ShortText, StandardText = s.Text }).ToList()
                    }).ToList()
                }).ToList()
            };
        }

        /// <summary>
        /// The standards that concern the board, with the agency's notes on them.
        /// </summary>
        public BoardStandardsReportViewModel GetBoardStandardsReportViewModel(int agencyId, int userId)
        {
            var agency = _context.Agencies.Single(a => a.AgencyId == agencyId);
            var statuses = _GetStatuses(agency);
            // Ordering the notes by entry date here keeps each standard's note list in
            // chronological order.
            var notes = _context.OsNotes.Where(n => n.AgencyId == agencyId).OrderBy(n => n.DateEntered).ToList();
            return new BoardStandardsReportViewModel
            {
                AgencyName = agency.AgencyName,
                UserName = _context.Users.Single(u => u.UserId == userId).GetFullName(),
                Standards = _GetStandards(agency.IsPrivate).Where(s => s.Board).Select(s =>
                {
                    // As in the monthly report, a board standard with no status row, or with more
                    // than one, makes Single throw.
                    var (text, css) = _GetStatusText(statuses.Single(v => v.StandardId == s.StandardId));
                    // Each note becomes a month/day/year date, a colon and the note text;
                    // IncludeNotes is true only when the standard has at least one note.
                    var standardNotes = notes.Where(n => n.StandardId == s.StandardId).Select(n => $"{n.DateEntered:MM/dd/yyyy}: {n.NoteText}").ToList();
                    return new BoardStandardsStandardViewModel { StandardShortText = s.ShortText, StandardText = s.Text, StatusText = text, StatusCssClass = css, IncludeNotes = standardNotes.Count > 0, Notes = standardNotes };
                }).ToList()
            };
        }

        /// <summary>
        /// The report type sets which kinds of agencies and standards are shown and whether each
        /// category's standards are sorted by the number of agencies meeting them.
        /// </summary>
        public OsComplianceReportViewModel GetOsComplianceReportViewModel(OsComplianceReportType reportType, decimal fontMultiplier)
        {
            // For example, PrivateStandards gives showPrivate true, showPublic false and sorted
            // false; ExecutiveDirectorComplianceReport, or any type not named here, shows both
            // kinds unsorted.
            bool showPrivate = reportType != OsComplianceReportType.PublicStandards && reportType != OsComplianceReportType.PublicStandardsSortedByNumberMet;
            bool showPublic = reportType != OsComplianceReportType.PrivateStandards && reportType != OsComplianceReportType.PrivateStandardsSortedByNumberMet;
            bool sorted = reportType == OsComplianceReportType.PrivateStandardsSortedByNumberMet || reportType == OsComplianceReportType.PublicStandardsSortedByNumberMet;
            var agencies = _GetReportingAgencies().Where(a => a.IsPrivate ? showPrivate : showPublic).ToList();
            var agencyIds = agencies.Select(a => a.AgencyId).ToList();
            // Status rows are fetched for the chosen agencies. In memory, only rows whose Private
            // flag matches the agency's kind are kept, so an agency is never counted against
            // standards of the other kind.
            var statuses = _context.VWStandardComplianceStatuses.Where(s => agencyIds.Contains(s.AgencyId)).ToList()
                .Where(s => s.Private == agencies.Single(a => a.AgencyId == s.AgencyId).IsPrivate).ToList();
            // Only active, not disposed executive directors are loaded. If an agency has several,
            // the first one found is shown, and if it has none the name is empty.
            var directors = _context.Users.Where(u => agencyIds.Contains(u.AgencyId) && u.UserTypeId == (int)UserTypeEnum.ExecutiveDirector && u.Active == true && u.Disposed != true).ToList();

            var agencyRows = agencies.Select(a => new OsComplianceAgencyViewModel
            {
                IsPrivate = a.IsPrivate,
                AgencyName = a.AgencyName,
                ExecutiveDirectorName = directors.FirstOrDefault(d => d.AgencyId == a.AgencyId)?.GetFullName() ?? "",
                StandardsMet = statuses.Count(s => s.AgencyId == a.AgencyId && s.StandardIsMet == true),
                TotalStandards = statuses.Count(s => s.AgencyId == a.AgencyId)
            }).OrderBy(a => a.AgencyName).ToList();
            // Standards are ordered in memory with public (Private false) before private, then by
            // category and standard order, and grouped by kind and category. Each group then
            // becomes one category section in that order.
            var categories = _context.OsStandards.Include(s => s.Category).Where(s => s.Private ? showPrivate : showPublic).ToList()
                .OrderBy(s => s.Private).ThenBy(s => s.Category.CategoryOrder).ThenBy(s => s.StandardOrder)
                .GroupBy(s => new { s.Private, s.Category }).Select(c =>
                {
                    // NumAgenciesMeetingStandard counts met status rows for the standard.
                    // TotalAgencies counts the shown agencies of the same kind, so a standard's
                    // row reads as met out of total.
                    var rows = c.Select(s => new OsComplianceStandardViewModel
                    {
                        StandardShortText = s.ShortText,
                        StandardText = s.Text,
                        NumAgenciesMeetingStandard = statuses.Count(v => v.StandardId == s.StandardId && v.StandardIsMet == true),
                        TotalAgencies = agencyRows.Count(a => a.IsPrivate == s.Private)
                    });
                    // The sort by number met applies only within each category; OrderByDescending
                    // is stable, so tied standards keep their standard order.
                    return new OsComplianceCategoryViewModel
                    {
                        IsPrivate = c.Key.Private,
                        CategoryName = c.Key.Category.CategoryName,
                        Standards = (sorted ? rows.OrderByDescending(r => r.NumAgenciesMeetingStandard) : rows).ToList()
                    };
                }).ToList();
            // Each average is the mean of the per-agency percentages, not pooled counts. For
            // example, agencies at 10 of 20 (50.0) and 3 of 4 (75.0) average 62.5.
            return new OsComplianceReportViewModel
            {
                ReportHeaderText = reportType switch
                {
                    OsComplianceReportType.PrivateStandards => "Organizational Standards Compliance: Private Agencies",
                    OsComplianceReportType.PublicStandards => "Organizational Standards Compliance: Public Agencies",
                    OsComplianceReportType.PrivateStandardsSortedByNumberMet => "Organizational Standards Compliance: Private Agencies, by Number of Agencies Meeting Each Standard",
                    OsComplianceReportType.PublicStandardsSortedByNumberMet => "Organizational Standards Compliance: Public Agencies, by Number of Agencies Meeting Each Standard",
                    OsComplianceReportType.ExecutiveDirectorComplianceReport => "Organizational Standards Compliance by Agency and Executive Director",
                    _ => "Organizational Standards Compliance"
                },
                FontMultiplier = fontMultiplier,
                ReportType = reportType,
                Categories = categories,
                Agencies = agencyRows,
                PrivateAverage = _Average(agencyRows.Where(a => a.IsPrivate)),
                PublicAverage = _Average(agencyRows.Where(a => !a.IsPrivate))
            };
        }

        /// <summary>
        /// Compares the standards' state at the last history date of the month chosen with the
        /// state at the latest history date.
        /// </summary>
        public OsSummaryReportViewModel GetOsSummaryReportViewModel(int month, int year, bool includePublic, bool includePrivate, decimal fontMultiplier)
        {
            // The last day of the chosen month: the first of the month, plus one month, minus one
            // day. For month 2 of a non-leap year that is the 28th. A month outside 1 to 12 makes
            // the DateTime constructor throw.
            var monthEnd = new DateTime(year, month, 1).AddMonths(1).AddDays(-1);
            var agencies = _GetReportingAgencies().Where(a => a.IsPrivate ? includePrivate : includePublic).ToList();
            var agencyIds = agencies.Select(a => a.AgencyId).ToList();
            var histories = _context.OsHistories.Where(h => agencyIds.Contains(h.AgencyId)).ToList();
            // The first column uses the latest history date on or before the month's end, or the
            // month end itself when there is none. The second column uses the latest history date
            // overall, or today.
            var firstDate = histories.Where(h => h.Hdate <= monthEnd).Select(h => h.Hdate).DefaultIfEmpty(monthEnd).Max();
            var secondDate = histories.Select(h => h.Hdate).DefaultIfEmpty(DateTime.Today).Max();
            var current = _context.VWStandardComplianceStatuses.Where(s => agencyIds.Contains(s.AgencyId)).ToList();
            // A standard counts as met at a date only if the agency's most recent history row for
            // it up to that date is both met and approved. No row at all means not met.
            bool MetAt(int agencyId, int standardId, DateTime date)
            {
                var history = histories.Where(h => h.AgencyId == agencyId && h.StandardId == standardId && h.Hdate <= date).OrderByDescending(h => h.Hdate).FirstOrDefault();
                return history != null && history.MetStatus && history.Approved;
            }
            return new OsSummaryReportViewModel
            {
                FontMultiplier = fontMultiplier,
                IncludePrivate = includePrivate,
                IncludePublic = includePublic,
                FirstHistoryDate = firstDate,
                FirstHistoryDateDisplayString = firstDate.ToString("MM/dd/yyyy"),
                SecondHistoryDate = secondDate,
                SecondHistoryDateDisplayString = secondDate.ToString("MM/dd/yyyy"),
                Categories = _context.OsStandards.Include(s => s.Category).Where(s => s.Private ? includePrivate : includePublic).ToList()
                    .OrderBy(s => s.Private).ThenBy(s => s.Category.CategoryOrder).ThenBy(s => s.StandardOrder)
                    .GroupBy(s => new { s.Private, s.Category }).Select(c => new OsSummaryReportCategoryViewModel
                    {
                        CategoryName = c.Key.Category.CategoryName,
                        IsPrivate = c.Key.Private,
                        Standards = c.Select(s =>
                        {
                            // Only agencies of the standard's own kind are counted, so the total
                            // for a private standard is the number of private agencies included.
                            var own = agencies.Where(a => a.IsPrivate == s.Private).ToList();
                            int firstMet = own.Count(a => MetAt(a.AgencyId, s.StandardId, firstDate));
                            var secondNotMet = own.Where(a => !MetAt(a.AgencyId, s.StandardId, secondDate)).ToList();
                            // The awaiting count uses the current status rows rather than the
                            // history. It counts this kind's agencies that are awaiting approval,
                            // or that are marked met without documentation.
                            var row = new OsSummaryReportStandardViewModel
                            {
                                StandardText = s.Text,
                                StandardShortText = s.ShortText,
                                FirstMonthNumAgenciesMet = firstMet,
                                FirstMonthTotalAgencies = own.Count,
                                FirstMonthPercentMet = _Percent(firstMet, own.Count),
                                SecondMonthNumAgenciesMet = own.Count - secondNotMet.Count,
                                SecondMonthTotalAgencies = own.Count,
                                SecondMonthPercentMet = _Percent(own.Count - secondNotMet.Count, own.Count),
                                NumStandardsAwaitingApprovalOrDocumentation = current.Count(v => v.StandardId == s.StandardId && own.Any(a => a.AgencyId == v.AgencyId)
                                    && (v.AwaitingApproval || (v.MetStatus == true && v.HasDocumentation != true))),
                                AgenciesNotMeetingStandard = secondNotMet.Select(a => a.AgencyName).OrderBy(n => n).ToList()
                            };
                            // Change in percentage points between the two dates; for example, 40.0
                            // at the first date and 55.5 at the second gives 15.5.
                            row.PercentChange = row.SecondMonthPercentMet - row.FirstMonthPercentMet;
                            return row;
                        }).ToList()
                    }).ToList()
            };
        }

        /// <summary>
        /// The agencies' standards met at the end of the report's fiscal year (or today, while the
        /// year runs), from the history; not available before the year starts.
        /// </summary>
        public OsPerformanceReportViewModel GetOsPerformanceReportViewModel(int reportId)
        {
            // There is no report when the id is unknown, the start date is missing or the start
            // date is still in the future.
            var report = _context.Reports.SingleOrDefault(r => r.ReportId == reportId);
            if (report?.StartDate == null || report.StartDate > DateTime.Today)
                return new OsPerformanceReportViewModel { ReportAvailable = false, Categories = new List<OsPerformanceReportCategoryViewModel>() };
            // Counting stops at the report's end date, or at today while that end date is missing
            // or still ahead.
            var date = report.EndDate == null || report.EndDate > DateTime.Today ? DateTime.Today : report.EndDate.Value;
            var agencies = _GetReportingAgencies();
            var agencyIds = agencies.Select(a => a.AgencyId).ToList();
            // Keeps, for each agency and standard, only the latest history row on or before the
            // cutoff date.
            var histories = _context.OsHistories.Where(h => agencyIds.Contains(h.AgencyId) && h.Hdate <= date).ToList()
                .GroupBy(h => new { h.AgencyId, h.StandardId }).Select(g => g.OrderByDescending(h => h.Hdate).First()).ToList();
            var standards = _context.OsStandards.Include(s => s.Category).ToList();
            // Pairs each reporting agency with the standards of its own kind and with the ids of
            // standards whose latest history row is met and approved.
            var met = agencies.Select(a => new
            {
                Agency = a,
                Standards = standards.Where(s => s.Private == a.IsPrivate).ToList(),
                MetIds = histories.Where(h => h.AgencyId == a.AgencyId && h.MetStatus && h.Approved).Select(h => h.StandardId).ToList()
            }).ToList();
            // The thresholds are cumulative. An agency meeting 9 of 10 standards (90.0) counts
            // toward 90, 80 and 70 but not 100. An agency with no standards of its kind scores 0.
            int AtLeast(decimal percent) => met.Count(m => _Percent(m.Standards.Count(s => m.MetIds.Contains(s.StandardId)), m.Standards.Count) >= percent);
            // Category rows group standards of both kinds. An agency counts for a category only if
            // it has at least one standard there and meets all of them.
            return new OsPerformanceReportViewModel
            {
                ReportAvailable = true,
                FiscalYear = (report.EndDate ?? report.StartDate.Value).Year,
                NumAgencies = agencies.Count,
                Num100PercentAgencies = AtLeast(100),
                Num90PercentAgencies = AtLeast(90),
                Num80PercentAgencies = AtLeast(80),
                Num70PercentAgencies = AtLeast(70),
                Categories = standards.GroupBy(s => s.Category).OrderBy(c => c.Key.CategoryOrder).Select(c => new OsPerformanceReportCategoryViewModel
                {
                    CategoryName = c.Key.CategoryName,
                    Num100PercentAgencies = met.Count(m => m.Standards.Any(s => s.CategoryId == c.Key.CategoryId) && m.Standards.Where(s => s.CategoryId == c.Key.CategoryId).All(s => m.MetIds.Contains(s.StandardId)))
                }).ToList()
            };
        }

        /// <summary>
        /// Returns the agency's status rows, limited to standards of the agency's own kind (private
        /// or public).
        /// </summary>
        private List<VWStandardComplianceStatus> _GetStatuses(Agency agency)
        {
            bool isPrivate = agency.IsPrivate;
            return _context.VWStandardComplianceStatuses.Where(s => s.AgencyId == agency.AgencyId && s.Private == isPrivate).ToList();
        }

        private List<OsStandard> _GetStandards(bool isPrivate)
        {
            // ThenInclude loads each category's goal, which is needed both for ordering here and
            // for the goal names in the unmet report. The ordering by goal, category and standard
            // is done in memory after loading.
            return _context.OsStandards.Include(s => s.Category).ThenInclude(c => c.Goal).Where(s => s.Private == isPrivate).ToList()
                .OrderBy(s => s.Category.Goal.GoalOrder).ThenBy(s => s.Category.CategoryOrder).ThenBy(s => s.StandardOrder).ToList();
        }

        private List<Agency> _GetReportingAgencies()
        {
            // Any agency that has a system administrator user is treated as the state office and
            // left out of the reporting agencies.
            var stateOfficeIds = _context.Users.Where(u => u.UserTypeId == (int)UserTypeEnum.SystemAdministrator).Select(u => u.AgencyId).Distinct().ToList();
            // Disposed != true keeps agencies whose Disposed is false or null; the list is ordered
            // by name.
            return _context.Agencies.Where(a => a.Disposed != true && !stateOfficeIds.Contains(a.AgencyId)).OrderBy(a => a.AgencyName).ToList();
        }

        /// <summary>
        /// Checks run in order, so a met standard shows Met even if it is also expired or awaiting
        /// approval. Expired outranks awaiting approval.
        /// </summary>
        private static (string Text, string CssClass) _GetStatusText(VWStandardComplianceStatus status)
        {
            if (status.StandardIsMet == true) return ("Met", "met");
            if (status.IsExpired) return ("Expired", "not-met");
            if (status.AwaitingApproval) return ("Awaiting Approval", "awaiting-approval");
            return ("Not Met", "not-met");
        }

        private static decimal _Percent(int count, int total)
        {
            // Rounds to one decimal with decimal's default midpoint-to-even rounding. For example,
            // 2 of 3 gives 66.7 and 1 of 16 (6.25) gives 6.2. A zero total gives 0 instead of
            // dividing by zero.
            return total == 0 ? 0 : Math.Round(100m * count / total, 1);
        }

        private static decimal _Average(IEnumerable<OsComplianceAgencyViewModel> agencies)
        {
            var percents = agencies.Select(a => _Percent(a.StandardsMet, a.TotalStandards)).ToList();
            // An empty set of agencies averages to 0; otherwise the mean is rounded to one
            // decimal.
            return percents.Count == 0 ? 0 : Math.Round(percents.Average(), 1);
        }
    }
}

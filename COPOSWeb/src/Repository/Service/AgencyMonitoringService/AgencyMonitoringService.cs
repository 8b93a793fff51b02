/*
 * Serves agency monitoring: one agency's monitoring status and due date, an administrators'
 * dashboard of those rows, each report's risk score bands, the library of monitoring-letter
 * paragraphs, and each agency's saved letter with its Word download. Every public method first
 * resolves the signed-in user from the login guid. Per-agency reads let a non-administrator see
 * only their own agency, and every write requires a system administrator. One private builder
 * turns an agency, a report, the risk range and the agency's monitoring history into a row, so the
 * single view and the dashboard compute status the same way. Each write returns its view model
 * read again after saving.
 */
using System.Net;
using System.Text.RegularExpressions;
using COPOSWeb.Enums;
using COPOSWeb.ExtensionMethods;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.AgencyMonitoring;
using Microsoft.EntityFrameworkCore;
using NPOI.XWPF.UserModel;

namespace COPOSWeb.Repository.Service.AgencyMonitoringService
{
    public class AgencyMonitoringService : IAgencyMonitoringService, IDisposable
    {
        private readonly COPOSWebContext _context;

        public AgencyMonitoringService(COPOSWebContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Disposing the service also disposes the context passed to its constructor.
        /// </summary>
        public void Dispose()
        {
            _context.Dispose();
        }

        /// <summary>
        /// Throws "User Not Found" when no user matches the login guid.
        /// </summary>
        private User _GetLoggedInUser(Guid userLoginGuid)
        {
            var loggedInUser = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            if (loggedInUser == null) throw new Exception("User Not Found");
            return loggedInUser;
        }

        /// <summary>
        /// Checks only the stored user type id.
        /// </summary>
        private static bool _IsSystemAdmin(User user) => user.UserTypeId == (int)UserTypeEnum.SystemAdministrator;

        /// <summary>
        /// Throws "Invalid Permissions" for any signed-in user who is not a system administrator.
        /// </summary>
        private User _GetSystemAdmin(Guid userLoginGuid)
        {
            User loggedInUser = _GetLoggedInUser(userLoginGuid);
            if (!_IsSystemAdmin(loggedInUser)) throw new Exception("Invalid Permissions");
            return loggedInUser;
        }

        /// <summary>
        /// A null agency is the user's own; only a system administrator may see another agency's.
        /// </summary>
        private int _GetPermittedAgencyId(int? agencyId, User loggedInUser)
        {
            int id = agencyId ?? loggedInUser.AgencyId;
            if (!_IsSystemAdmin(loggedInUser) && id != loggedInUser.AgencyId) throw new Exception("Invalid Permissions");
            return id;
        }

        /// <summary>
        /// "OnSite" reads "On Site"; null when no value is recorded.
        /// </summary>
        private static string _GetDisplayName<TEnum>(int? value) where TEnum : struct, Enum
        {
            if (value == null) return null;
            // The lookbehind and lookahead insert a space wherever a lowercase letter meets an
            // uppercase one, so ThreeYear becomes "Three Year". A number with no enum member
            // prints as the number itself.
            return Regex.Replace(((TEnum)(object)value.Value).ToString(), "(?<=[a-z])(?=[A-Z])", " ");
        }

        /// <summary>
        /// Uses reflection to set each public property of the target except Id from the source
        /// property of the same name. Each such property must exist on the source; otherwise
        /// GetProperty returns null and the call throws.
        /// </summary>
        private static void _CopyDetails(object from, object to)
        {
            foreach (var property in to.GetType().GetProperties().Where(p => p.Name != "Id"))
                property.SetValue(to, from.GetType().GetProperty(property.Name).GetValue(from));
        }

        /// <summary>
        /// Single throws for an unknown report or agency. The risk range may be missing, and the
        /// history covers the agency's rows for all reports, because the three-year rule looks at
        /// other reports.
        /// </summary>
        public AgencyMonitoringViewModel GetAgencyMonitoringViewModel(GetAgencyMonitoringDetailsDTO getAgencyMonitoringDetails, Guid userLoginGuid)
        {
            User loggedInUser = _GetLoggedInUser(userLoginGuid);
            int agencyId = _GetPermittedAgencyId(getAgencyMonitoringDetails.AgencyId, loggedInUser);
            var report = _context.Reports.Single(r => r.ReportId == getAgencyMonitoringDetails.ReportId);
            var agency = _context.Agencies.Include(a => a.Specialist).Include(a => a.WeatherizationMonitor).Single(a => a.AgencyId == agencyId);
            var range = _context.RiskAssessmentRanges.SingleOrDefault(r => r.ReportId == report.ReportId);
            var history = _context.AgencyMonitoringDetails.Where(d => d.AgencyId == agencyId).ToList();
            return _GetAgencyMonitoringViewModel(agency, report, range, history, loggedInUser);
        }

        /// <summary>
        /// Monitoring is due on site for a critical issue, a high risk score or when the last on-site
        /// visit before this report is three years old by the report's end; a medium risk score calls
        /// for a desk review. A scheduled date is exact, a planned date gives the month, otherwise only
        /// the year is known. After monitoring the agency is sent a letter; when action is required its
        /// response is awaited (again after a rejection) and then accepted.
        /// </summary>
        private AgencyMonitoringViewModel _GetAgencyMonitoringViewModel(Agency agency, Report report, RiskAssessmentRange range, List<AgencyMonitoringDetails> history, User loggedInUser)
        {
            bool wap = report.WorkTypeId == (int)WorkTypeEnum.WAP;
            // Without a saved row for this report, a blank row holding only the agency and report
            // is used, so every later check sees nulls.
            var details = history.SingleOrDefault(d => d.ReportId == report.ReportId) ?? new AgencyMonitoringDetails { AgencyId = agency.AgencyId, ReportId = report.ReportId };
            // Newest completion first. The first row is the last monitoring, the first on-site row
            // is the last on-site visit, and the first on-site row of a different report is the
            // base of the three-year rule.
            var completed = history.Where(d => d.MonitoringCompletedDate != null).OrderByDescending(d => d.MonitoringCompletedDate).ToList();
            var lastMonitoring = completed.FirstOrDefault();
            var lastOnSite = completed.FirstOrDefault(d => d.MonitoringCompletedType == (int)AgencyMonitoringType.OnSite);
            var lastOnSiteBefore = completed.FirstOrDefault(d => d.MonitoringCompletedType == (int)AgencyMonitoringType.OnSite && d.ReportId != report.ReportId);
            // Falls back to one year after the start date, or one year after today when there is
            // no start date either.
            DateTime reportEnd = report.EndDate ?? (report.StartDate ?? DateTime.Today).AddYears(1);

            var model = new AgencyMonitoringViewModel
            {
                LoggedInUserIsSystemAdmin = _IsSystemAdmin(loggedInUser),
                AgencyName = agency.AgencyName,
                AgencyShortName = wap ? agency.WAPShortText : agency.ShortText,
                ReportYear = report.StartDate?.Year ?? 0,
                LastMonitoringDate = lastMonitoring?.MonitoringCompletedDate,
                LastMonitoringType = lastMonitoring?.MonitoringCompletedType,
                LastMonitoringTypeDisplayName = _GetDisplayName<AgencyMonitoringType>(lastMonitoring?.MonitoringCompletedType),
                LastOnSiteMonitoringDate = lastOnSite?.MonitoringCompletedDate,
                RiskLevel = details.RiskAssessed,
                RiskMaxValue = range?.MaxValue ?? 0,
                AgencyMonitoringDetails = new AgencyMonitoringDetailsDTO(),
                ProgramMonitor = (wap ? agency.WeatherizationMonitor : agency.Specialist)?.GetFullName(),
            };
            _CopyDetails(details, model.AgencyMonitoringDetails);
            // Id is set here because _CopyDetails skips it; it stays 0 for a blank, unsaved row.
            model.AgencyMonitoringDetails.Id = details.Id;

            int? score = details.RiskAssessed;
            // A null score or a missing range makes both flags false. Bands are inclusive at both
            // ends, so with high 80..100 a score of 80 counts as high risk.
            bool highRisk = range != null && score >= range.HighRiskLowerThreshold && score <= range.HighRiskUpperThreshold;
            bool mediumRisk = range != null && score >= range.MediumRiskLowerThreshold && score <= range.MediumRiskUpperThreshold;
            // Three years after the newest on-site visit of another report; null when there is
            // none. Value cannot fail because completed keeps only rows with a completion date.
            DateTime? threeYearDueDate = lastOnSiteBefore?.MonitoringCompletedDate.Value.AddYears(3);
            // The first match wins: critical issue, then high risk, then three-year, then medium
            // risk. The three-year reason also applies when no earlier on-site visit exists, so
            // such an agency is always due for some reason. For example, with the last on-site
            // visit two years before the report's end, a medium score gives MediumRisk.
            AgencyMonitoringReason? reason =
                details.CriticalIssue == true ? AgencyMonitoringReason.CriticalIssue
                : highRisk ? AgencyMonitoringReason.HighRisk
                : threeYearDueDate == null || threeYearDueDate <= reportEnd ? AgencyMonitoringReason.ThreeYear
                : mediumRisk ? AgencyMonitoringReason.MediumRisk
                : null;
            model.MonitoringDueReason = (int?)reason;
            model.MonitoringDueReasonDisplayName = _GetDisplayName<AgencyMonitoringReason>(model.MonitoringDueReason);
            // Medium risk calls for a desk review and every other reason for an on-site visit;
            // with no reason the due type stays null.
            if (reason != null)
                model.MonitoringTypeDue = (int)(reason == AgencyMonitoringReason.MediumRisk ? AgencyMonitoringType.Desk : AgencyMonitoringType.OnSite);
            model.MonitoringTypeDueDisplayName = _GetDisplayName<AgencyMonitoringType>(model.MonitoringTypeDue);

            // A scheduled date wins over a planned one. Only when neither is set does the reason
            // give a year-only date: the three-year date for that reason when one exists,
            // otherwise the report's end.
            if (details.ScheduledDate != null) model.DueDate = details.ScheduledDate;
            else if (details.PlannedMonitoringDate != null)
            {
                model.DueDate = details.PlannedMonitoringDate;
                model.DueDateMonthOnly = true;
            }
            else if (reason != null)
            {
                model.DueDate = reason == AgencyMonitoringReason.ThreeYear && threeYearDueDate != null ? threeYearDueDate : reportEnd;
                model.DueDateYearOnly = true;
            }

            // Not completed: MonitoringNeeded when any due date exists, else no status. Completed
            // without a letter: RespondToAgency. No action or None: Completed. No response yet, or
            // a rejection dated on or after the response: PendingAgencyResponse. Then
            // AcceptAgencyResponse until an acceptance date is set, and after that Completed.
            AgencyMonitoringStatus? status;
            if (details.MonitoringCompletedDate == null)
                status = model.DueDate != null ? AgencyMonitoringStatus.MonitoringNeeded : null;
            else if (details.LetterSentDate == null) status = AgencyMonitoringStatus.RespondToAgency;
            else if (details.ActionRequired == null || details.ActionRequired == (int)AgencyMonitoringActionRequired.None) status = AgencyMonitoringStatus.Completed;
            else if (details.ResponseDate == null || (details.ResponseRejected == true && details.ResponseRejectedDate >= details.ResponseDate)) status = AgencyMonitoringStatus.PendingAgencyResponse;
            else if (details.ResponseAcceptedDate == null) status = AgencyMonitoringStatus.AcceptAgencyResponse;
            else status = AgencyMonitoringStatus.Completed;
            model.Status = (int?)status;
            return model;
        }

        /// <summary>
        /// Only a system administrator may save. The row is found by the DTO's agency and report,
        /// and a new one is added when missing.
        /// </summary>
        public AgencyMonitoringViewModel SaveAgencyMonitoringDetails(AgencyMonitoringDetailsDTO agencyMonitoringDetails, Guid userLoginGuid)
        {
            _GetSystemAdmin(userLoginGuid);
            var details = _context.AgencyMonitoringDetails.SingleOrDefault(d => d.AgencyId == agencyMonitoringDetails.AgencyId && d.ReportId == agencyMonitoringDetails.ReportId);
            if (details == null)
            {
                details = new AgencyMonitoringDetails();
                _context.AgencyMonitoringDetails.Add(details);
            }
            // Every property but Id is overwritten from the DTO, including AgencyId and ReportId,
            // which is how a new row gets its keys.
            _CopyDetails(agencyMonitoringDetails, details);
            _context.SaveChanges();
            // Reads the model back through the public method, so the result has the same computed
            // status as a fresh load.
            return GetAgencyMonitoringViewModel(new GetAgencyMonitoringDetailsDTO { AgencyId = details.AgencyId, ReportId = details.ReportId }, userLoginGuid);
        }

        public AgencyMonitoringDashboardViewModel GetAgencyMonitoringDashboardViewModel(GetAgencyMonitoringDashboardDTO getAgencyMonitoringDashboard, Guid userLoginGuid)
        {
            User loggedInUser = _GetSystemAdmin(userLoginGuid);
            var report = _context.Reports.Single(r => r.ReportId == getAgencyMonitoringDashboard.ReportId);
            var range = _context.RiskAssessmentRanges.SingleOrDefault(r => r.ReportId == report.ReportId);
            // All monitoring rows for all agencies are loaded once and grouped, so building each
            // row needs no further query. An agency with no rows gets an empty group from the
            // lookup.
            var history = _context.AgencyMonitoringDetails.ToList().ToLookup(d => d.AgencyId);
            bool wap = report.WorkTypeId == (int)WorkTypeEnum.WAP;
            // MonitoredAgenciesOnly keeps the agencies whose CSBG specialist or WAP weatherization
            // monitor is the signed-in administrator, as the alerts do.
            var agencies = _context.Agencies.Include(a => a.Specialist).Include(a => a.WeatherizationMonitor)
                .Where(a => a.Disposed != true)
                .Where(a => !getAgencyMonitoringDashboard.MonitoredAgenciesOnly || (wap ? a.WeatherizationMonitorId : a.SpecialistId) == loggedInUser.UserId)
                .ToList()
                .Where(a => a.IsReportingEntity(report.ReportId));

            // The rows are built lazily and computed only when the sorted sequence is materialised
            // below.
            var rows = agencies.Select(a => _GetAgencyMonitoringViewModel(a, report, range, history[a.AgencyId].ToList(), loggedInUser));
            // The sort column names a property of the row; an unknown or empty one sorts by agency name.
            var sortProperty = typeof(AgencyMonitoringViewModel).GetProperty(getAgencyMonitoringDashboard.SortColumn ?? "", System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)
                ?? typeof(AgencyMonitoringViewModel).GetProperty(nameof(AgencyMonitoringViewModel.AgencyName));
            // Sorting compares the property's boxed values. "desc" in any letter case sorts
            // descending, and any other value sorts ascending.
            rows = string.Equals(getAgencyMonitoringDashboard.SortDirection, "desc", StringComparison.OrdinalIgnoreCase)
                ? rows.OrderByDescending(m => sortProperty.GetValue(m))
                : rows.OrderBy(m => sortProperty.GetValue(m));
            return new AgencyMonitoringDashboardViewModel { AgencyMonitoringViewModels = rows.ToList() };
        }

        /// <summary>
        /// Any signed-in user may read this. Without a saved range, a new unsaved range with every
        /// threshold at 0 is returned and nothing is added to the context. Single throws for an
        /// unknown report.
        /// </summary>
        public RiskAssessmentRangeDTO GetRiskAssessmentRange(int reportId, Guid userLoginGuid)
        {
            _GetLoggedInUser(userLoginGuid);
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            var range = _context.RiskAssessmentRanges.SingleOrDefault(r => r.ReportId == reportId) ?? new RiskAssessmentRange { ReportId = reportId };
            return new RiskAssessmentRangeDTO
            {
                ReportId = range.ReportId,
                LowRiskLowerThreshold = range.LowRiskLowerThreshold,
                LowRiskUpperThreshold = range.LowRiskUpperThreshold,
                MediumRiskLowerThreshold = range.MediumRiskLowerThreshold,
                MediumRiskUpperThreshold = range.MediumRiskUpperThreshold,
                HighRiskLowerThreshold = range.HighRiskLowerThreshold,
                HighRiskUpperThreshold = range.HighRiskUpperThreshold,
                MinValue = range.MinValue,
                MaxValue = range.MaxValue,
                ReportYear = report.StartDate?.Year ?? 0,
            };
        }

        /// <summary>
        /// Each band must run upward inside MinValue..MaxValue, and no two bands may share a score.
        /// </summary>
        public RiskAssessmentRangeDTO SaveRiskAssessmentRange(RiskAssessmentRangeDTO riskAssessmentRange, Guid userLoginGuid)
        {
            _GetSystemAdmin(userLoginGuid);
            var r = riskAssessmentRange;
            // Bands are sorted by lower bound, so low, medium and high need not be entered in
            // ascending order.
            var bands = new (int Lower, int Upper)[] { (r.LowRiskLowerThreshold, r.LowRiskUpperThreshold), (r.MediumRiskLowerThreshold, r.MediumRiskUpperThreshold), (r.HighRiskLowerThreshold, r.HighRiskUpperThreshold) }
                .OrderBy(b => b.Lower).ToList();
            // Each band needs lower ≤ upper inside MinValue..MaxValue and must start above the
            // previous band's upper bound; i in Where indexes the band before b. For example,
            // 0..30, 31..60, 61..100 passes, while 0..30, 30..60 fails because both hold 30.
            if (r.MinValue > r.MaxValue || bands.Any(b => b.Lower > b.Upper || b.Lower < r.MinValue || b.Upper > r.MaxValue)
                || bands.Skip(1).Where((b, i) => b.Lower <= bands[i].Upper).Any())
                throw new Exception("Invalid Risk Assessment Range");

            var range = _context.RiskAssessmentRanges.SingleOrDefault(x => x.ReportId == r.ReportId);
            if (range == null)
            {
                // Single makes a save for an unknown report throw before any range row is added.
                range = new RiskAssessmentRange { ReportId = _context.Reports.Single(x => x.ReportId == r.ReportId).ReportId };
                _context.RiskAssessmentRanges.Add(range);
            }
            range.LowRiskLowerThreshold = r.LowRiskLowerThreshold;
            range.LowRiskUpperThreshold = r.LowRiskUpperThreshold;
            range.MediumRiskLowerThreshold = r.MediumRiskLowerThreshold;
            range.MediumRiskUpperThreshold = r.MediumRiskUpperThreshold;
            range.HighRiskLowerThreshold = r.HighRiskLowerThreshold;
            range.HighRiskUpperThreshold = r.HighRiskUpperThreshold;
            range.MinValue = r.MinValue;
            range.MaxValue = r.MaxValue;
            _context.SaveChanges();
            return GetRiskAssessmentRange(r.ReportId, userLoginGuid);
        }

        private MonitoringParagraphManagementViewModel _GetMonitoringParagraphManagementViewModel(int insertedParagraphId = 0)
        {
            return new MonitoringParagraphManagementViewModel
            {
                MonitoringParagraphs = _GetMonitoringParagraphs(),
                InsertedParagraphId = insertedParagraphId,
            };
        }

        /// <summary>
        /// Ties in Order fall back to title and then id, which keeps the order stable. OrderText is
        /// built after ToList because it is the enum name of Order, or the bare number for an
        /// undefined value.
        /// </summary>
        private List<MonitoringParagraphDTO> _GetMonitoringParagraphs()
        {
            return _context.MonitoringLetterParagraphs.OrderBy(p => p.Order).ThenBy(p => p.Title).ThenBy(p => p.Id)
                .ToList()
                .Select(p => new MonitoringParagraphDTO { Id = p.Id, Title = p.Title, Order = p.Order, Text = p.Text, OrderText = ((MonitoringLetterParagraphOrder)p.Order).ToString() })
                .ToList();
        }

        /// <summary>
        /// Any signed-in user may read the paragraph library.
        /// </summary>
        public MonitoringParagraphManagementViewModel GetMonitoringParagraphManagementViewModel(Guid userLoginGuid)
        {
            _GetLoggedInUser(userLoginGuid);
            return _GetMonitoringParagraphManagementViewModel();
        }

        public MonitoringParagraphManagementViewModel SaveMonitoringParagraph(MonitoringParagraphDTO paragraph, Guid userLoginGuid)
        {
            _GetSystemAdmin(userLoginGuid);
            // Single throws for an unknown id; only the title, order and text are changed.
            var entity = _context.MonitoringLetterParagraphs.Single(p => p.Id == paragraph.Id);
            entity.Title = paragraph.Title;
            entity.Order = paragraph.Order;
            entity.Text = paragraph.Text;
            _context.SaveChanges();
            return _GetMonitoringParagraphManagementViewModel();
        }

        public MonitoringParagraphManagementViewModel InsertMonitoringParagraph(Guid userLoginGuid)
        {
            _GetSystemAdmin(userLoginGuid);
            // A new paragraph gets a placeholder title, the Middle order and empty text.
            // SaveChanges assigns its id, which is returned as InsertedParagraphId.
            var entity = new MonitoringLetterParagraph { Title = "New Paragraph", Order = (int)MonitoringLetterParagraphOrder.Middle, Text = "" };
            _context.MonitoringLetterParagraphs.Add(entity);
            _context.SaveChanges();
            return _GetMonitoringParagraphManagementViewModel(entity.Id);
        }

        public MonitoringParagraphManagementViewModel DeleteMonitoringParagraph(int id, Guid userLoginGuid)
        {
            _GetSystemAdmin(userLoginGuid);
            // Single throws for an unknown id, so the remove is never reached with nothing to
            // remove.
            _context.MonitoringLetterParagraphs.Remove(_context.MonitoringLetterParagraphs.Single(p => p.Id == id));
            _context.SaveChanges();
            return _GetMonitoringParagraphManagementViewModel();
        }

        public AgencyMonitoringLetterViewModel GetMonitoringLetterViewModel(int? agencyId, int reportId, Guid userLoginGuid)
        {
            User loggedInUser = _GetLoggedInUser(userLoginGuid);
            int permittedAgencyId = _GetPermittedAgencyId(agencyId, loggedInUser);
            var agency = _context.Agencies.Single(a => a.AgencyId == permittedAgencyId);
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            // The letter may be missing; the DTO then carries only the report and agency, with
            // null text.
            var letter = _context.AgencyMonitoringLetters.SingleOrDefault(l => l.AgencyId == permittedAgencyId && l.ReportId == reportId);

            var letterDto = new AgencyMonitoringLetterDTO { ReportId = reportId, AgencyId = permittedAgencyId };
            if (letter != null)
            {
                letterDto.Id = letter.Id;
                letterDto.Text = letter.Text;
                letterDto.LastSavedByUserId = letter.LastSavedByUserId;
                letterDto.LastSaved = letter.LastSaved;
                // Null when no user has the saver's id.
                letterDto.LastSavedBy = _context.Users.SingleOrDefault(u => u.UserId == letter.LastSavedByUserId)?.GetFullName();
            }
            // WAP reports use the WAP short name. The file name falls back to the full agency name
            // and ends with the report's start year, which is left out when the start date is
            // null.
            string shortName = report.WorkTypeId == (int)WorkTypeEnum.WAP ? agency.WAPShortText : agency.ShortText;
            return new AgencyMonitoringLetterViewModel
            {
                AgencyName = agency.AgencyName,
                MonitoringParagraphs = _GetMonitoringParagraphs(),
                MonitoringLetter = letterDto,
                Filename = ((shortName ?? agency.AgencyName) + " Monitoring Letter " + report.StartDate?.Year + ".docx").FixFilename(),
            };
        }

        public AgencyMonitoringLetterViewModel SaveAgencyMonitoringLetter(AgencyMonitoringLetterDTO agencyMonitoringLetter, Guid userLoginGuid)
        {
            // Only an administrator gets past this line, so the agency check below passes for any
            // agency, and a null AgencyId means the administrator's own agency.
            User loggedInUser = _GetSystemAdmin(userLoginGuid);
            int agencyId = _GetPermittedAgencyId(agencyMonitoringLetter.AgencyId, loggedInUser);
            var letter = _context.AgencyMonitoringLetters.SingleOrDefault(l => l.AgencyId == agencyId && l.ReportId == agencyMonitoringLetter.ReportId);
            if (letter == null)
            {
                letter = new AgencyMonitoringLetter { AgencyId = agencyId, ReportId = _context.Reports.Single(r => r.ReportId == agencyMonitoringLetter.ReportId).ReportId };
                _context.AgencyMonitoringLetters.Add(letter);
            }
            letter.Text = agencyMonitoringLetter.Text;
            letter.LastSavedByUserId = loggedInUser.UserId;
            // Stored as local server time.
            letter.LastSaved = DateTime.Now;
            _context.SaveChanges();
            return GetMonitoringLetterViewModel(agencyId, letter.ReportId, userLoginGuid);
        }

        /// <summary>
        /// Writes the saved letter as a Word document, one paragraph for each line or HTML block of
        /// its text; the file is deleted when the returned stream is closed.
        /// </summary>
        public FileStream DownloadAgencyMonitoringLetter(int? agencyId, int reportId, string filename, Guid userLoginGuid)
        {
            // Applies the same user and agency checks as the letter view; a letter that was never
            // saved yields a document with no paragraphs.
            var model = GetMonitoringLetterViewModel(agencyId, reportId, userLoginGuid);
            var document = new XWPFDocument();
            // Splits on line breaks and on the closing tags of paragraph, div, list item and
            // heading blocks, so each block becomes its own piece. Each piece then goes through
            // StripHtml, HTML decoding and trimming, and pieces left empty are skipped.
            foreach (string line in Regex.Split(model.MonitoringLetter.Text ?? "", @"<br\s*/?>|</p>|</div>|</li>|</h[1-6]>|\r?\n", RegexOptions.IgnoreCase))
            {
                string text = WebUtility.HtmlDecode(line.StripHtml()).Trim();
                if (text.Length > 0) document.CreateParagraph().CreateRun().SetText(text);
            }

            // The caller's file name is used in place of the model's when given. The GUID prefix
            // keeps concurrent downloads of the same name in separate files.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "_" + (filename ?? model.Filename).FixFilename());
            // The write stream must be closed before the file is reopened below with
            // FileShare.None.
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                document.Write(stream);
            }
            return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None, 4096, FileOptions.DeleteOnClose);
        }
    }
}

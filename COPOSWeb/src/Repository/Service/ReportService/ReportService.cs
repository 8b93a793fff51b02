/*
 * Serves reporting periods to the web layer: it builds the report selection, section modification
 * and report editing views from the Entity Framework context, and runs system administrator
 * maintenance that copies or renumbers rows. Most public methods first resolve the caller from a
 * login guid, and the admin-only ones pass through _GetSystemAdmin before they read or write
 * anything. Read paths load entities, then shape them in memory, with reports going through
 * _GetReportDTO. Write paths change tracked entities and end with a single SaveChanges, so each
 * call writes its changes together. The service owns the context it is given and disposes it.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.ApiResponseModels;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.EditReportDetails;
using COPOSWeb.Repository.ViewModel.ReportSelection;
using COPOSWeb.Repository.ViewModel.SectionModificationDates;
using COPOSWeb.Repository.ViewModel.UserBookmark;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.ReportService
{
    /// <summary>
    /// Reporting periods: choosing one, their details and locks, and the report-wide maintenance
    /// tasks a system administrator runs.
    /// </summary>
    public class ReportService : IReportService, IDisposable
    {
        /// <summary>
        /// Shared by every method and disposed in Dispose, so the same context must not be used
        /// after the service is disposed.
        /// </summary>
        private readonly COPOSWebContext _context;

        public ReportService(COPOSWebContext context)
        {
            _context = context;
        }

        public void Dispose()
        {
            _context.Dispose();
        }

        private User _GetLoggedInUser(Guid userLoginGuid)
        {
            // The User is built over this service's own context, so the user it returns is tracked
            // there. A missing login becomes an exception, so callers of this helper never receive
            // null.
            var loggedInUser = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            if (loggedInUser == null) throw new Exception("User Not Found");
            return loggedInUser;
        }

        private User _GetSystemAdmin(Guid userLoginGuid)
        {
            User loggedInUser = _GetLoggedInUser(userLoginGuid);
            // Any other user type throws here, before the admin-only methods touch data. This
            // helper also inherits the exception for an unknown login.
            if (!loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator)) throw new Exception("Invalid Permissions");
            return loggedInUser;
        }

        /// <summary>
        /// A null agency is the user's own; only a system administrator may name another.
        /// </summary>
        private static int _GetPermittedAgencyId(int? agencyId, User loggedInUser)
        {
            // For example, with the user's agency 7: a null agency gives 7, and 7 gives 7. A value
            // of 9 gives 9 for a system administrator and throws for anyone else.
            int id = agencyId ?? loggedInUser.AgencyId;
            if (!loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator) && id != loggedInUser.AgencyId) throw new Exception("Invalid Permissions");
            return id;
        }

        /// <summary>
        /// ReportQuarter.Target becomes "Target Numbers". Every other member becomes its enum name
        /// followed by " Quarter".
        /// </summary>
        private static string _GetQuarterText(ReportQuarter quarter) => quarter == ReportQuarter.Target ? "Target Numbers" : $"{quarter} Quarter";

        /// <summary>
        /// The report with its jobs, and one funding source row for each funding source of its
        /// work type, carrying the report's grant number where one is stored.
        /// </summary>
        private static ReportDTO _GetReportDTO(Report report, List<FundingSource> fundingSources) => new ReportDTO
        {
            ReportId = report.ReportId, Name = report.Name, StartDate = report.StartDate, EndDate = report.EndDate,
            Quarter1LockDate = report.Quarter1LockDate, Quarter2LockDate = report.Quarter2LockDate, Quarter3LockDate = report.Quarter3LockDate,
            Quarter4LockDate = report.Quarter4LockDate, TargetLockDate = report.TargetLockDate, SelfAssessmentLockDate = report.SelfAssessmentLockDate,
            AdminLock = report.AdminLock, QuarterlyReport = report.QuarterlyReport, RunScripts = report.RunScripts, IsfileName = report.IsfileName,
            CsbggrantNumber = report.CsbggrantNumber, FederalFiscalYearStartDate = report.FederalFiscalYearStartDate,
            FederalFiscalYearEndDate = report.FederalFiscalYearEndDate, PreviousReportId = report.PreviousReportId, TargetEndDate = report.TargetEndDate,
            Quarter1EndDate = report.Quarter1EndDate, Quarter2EndDate = report.Quarter2EndDate, Quarter3EndDate = report.Quarter3EndDate,
            Quarter4EndDate = report.Quarter4EndDate, LockDataForReportingToNascsp = report.LockDataForReportingToNascsp,
            AgencyQuestionnaireDueDate = report.AgencyQuestionnaireDueDate, CurrentQuarter = report.CurrentQuarter,
            AllowDiscretionaryRequests = report.AllowDiscretionaryRequests, TargetLockDateApplicable = report.TargetLockDateApplicable, WorkTypeId = report.WorkTypeId,
            Jobs = report.Jobs.OrderBy(j => j.Name).Select(j => new JobDTO { Id = j.Id, ReportId = j.ReportId, Name = j.Name, Description = j.Description, Braided = j.Braided, Disposed = j.Disposed }).ToList(),
            FundingSources = fundingSources.Where(f => f.WorkTypeId == report.WorkTypeId).OrderBy(f => f.Name).Select(f =>
            {
                // A funding source with no grant number row for this report gets a null
                // GrantNumber and ExpirationDate. If several rows match, the first one loaded
                // wins.
                var grantNumber = report.ReportGrantNumbers.FirstOrDefault(g => g.FundingSourceId == f.Id);
                return new ReportFundingSourceDTO { ReportId = report.ReportId, FundingSourceId = f.Id, Name = f.Name, GrantNumber = grantNumber?.GrantNumber, ExpirationDate = grantNumber?.ExpirationDate };
            }).ToList()
        };

        /// <summary>
        /// The reports of the work types that both the agency and the user have; an agency sees
        /// those of its reporting range, a system administrator and an aggregate read-only user
        /// (statewide, as in the navigation) all of them. The bookmark is the
        /// user's newest one still in time for one of these reports.
        /// </summary>
        public ReportSelectionViewModel GetReportSelectionViewModel(int? agencyId, Guid userLoginGuid)
        {
            User loggedInUser = _GetLoggedInUser(userLoginGuid);
            int permittedAgencyId = _GetPermittedAgencyId(agencyId, loggedInUser);
            // Single throws when the permitted agency does not exist. The agency's work types are
            // loaded so that later checks run in memory.
            var agency = _context.Agencies.Include(a => a.AgencyWorkTypes).Single(a => a.AgencyId == permittedAgencyId);
            var userWorkTypeIds = _context.UserWorkTypes.Where(w => w.UserId == loggedInUser.UserId).Select(w => w.WorkTypeId).ToList();
            // ToList runs before the projection, so the checks against the agency's loaded work
            // types and the user's id list run in memory rather than in SQL.
            var workTypes = _context.WorkTypes.OrderBy(w => w.Id).ToList().Select(w => new WorkTypeDTO
            {
                WorkTypeId = w.Id,
                Name = w.Name,
                AgencyHasWorkType = agency.AgencyWorkTypes.Any(a => a.WorkTypeId == w.Id),
                UserHasWorkType = userWorkTypeIds.Contains(w.Id)
            }).ToList();
            // For example, if the agency has work types 1 and 2 and the user has 2 and 3, only 2
            // is enabled. Reports are then drawn only from enabled work types.
            workTypes.ForEach(w => w.Enabled = w.AgencyHasWorkType && w.UserHasWorkType);

            // The ids are cast to int? so that Contains compares them with the report's nullable
            // WorkTypeId. A report with no work type never matches.
            var enabledWorkTypeIds = workTypes.Where(w => w.Enabled).Select(w => (int?)w.WorkTypeId).ToList();
            bool seesAllReports = loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator) || loggedInUser.IsUserType(UserTypeEnum.AggregateReadonly);
            var fundingSources = _context.FundingSources.ToList();
            // The work type filter and the ordering (newest start date first, then work type) run
            // in the database. IsReportingEntity is a method on the loaded agency, so the agency
            // filter runs after ToList, in memory.
            var reports = _context.Reports.Include(r => r.ReportGrantNumbers).Where(r => enabledWorkTypeIds.Contains(r.WorkTypeId))
                .OrderByDescending(r => r.StartDate).ThenBy(r => r.WorkTypeId).ToList()
                .Where(r => seesAllReports || agency.IsReportingEntity(r.ReportId)).ToList();

            var reportIds = reports.Select(r => r.ReportId).ToList();
            // Only bookmarks that have not timed out and that point at one of the listed reports
            // count. The one with the latest timeout wins, and there is no bookmark when none
            // qualify.
            var bookmark = _context.UserBookmarks.Include(b => b.Report)
                .Where(b => b.UserId == loggedInUser.UserId && b.TimeoutDate > DateTime.Now && reportIds.Contains(b.ReportId))
                .OrderByDescending(b => b.TimeoutDate).FirstOrDefault();

            return new ReportSelectionViewModel
            {
                Reports = reports.Select(r => _GetReportDTO(r, fundingSources)).ToList(),
                WorkTypes = workTypes,
                UserBookmark = bookmark == null ? null : new UserBookmarkViewModel
                {
                    ReportId = bookmark.ReportId,
                    WorkTypeId = bookmark.Report.WorkTypeId,
                    MasqueradeAgencyId = bookmark.MasqueradeAgencyId,
                    LinkText = $"Continue where you left off ({bookmark.Report.Name})",
                    Url = bookmark.Url
                }
            };
        }

        /// <summary>
        /// The last change of each section of the report for the agency, and of each of the
        /// agency's initiatives. Rows sort by SortColumn (UserName, Quarter or LastModified; any
        /// other value, such as PartName or SectionName, is the order of the form), "desc"
        /// reversing it.
        /// </summary>
        public SectionModificationDatesViewModel GetSectionModificationDates(GetSectionModificationDatesDTO getSectionModificationDates, Guid userLoginGuid)
        {
            User loggedInUser = _GetLoggedInUser(userLoginGuid);
            int agencyId = _GetPermittedAgencyId(getSectionModificationDates.AgencyId, loggedInUser);
            int reportId = getSectionModificationDates.ReportId;

            // Rows without a date are dropped. ToList comes before the projection because
            // GetFullName and _GetQuarterText run in memory. A missing part link order or section
            // order counts as 0, so those rows sort first in form order. A missing user gives an
            // empty name.
            var sections = _context.SectionModifieds.Include(m => m.Section).ThenInclude(s => s.Part).Include(m => m.User)
                .Where(m => m.AgencyId == agencyId && m.Section.Part.ReportId == reportId && m.Date != null).ToList()
                .Select(m => new SectionLastModifiedViewModel
                {
                    PartName = m.Section.Part.Ptext,
                    PartOrder = m.Section.Part.LinkOrder ?? 0,
                    SectionName = m.Section.Sname,
                    SectionOrder = m.Section.Sorder ?? 0,
                    UserName = m.User?.GetFullName() ?? "",
                    Quarter = (ReportQuarter)m.Quarter,
                    QuarterText = _GetQuarterText((ReportQuarter)m.Quarter),
                    LastModified = m.Date.Value
                });
            // Form order is part, then section, then quarter. The sequence is lazy and only runs
            // when the chosen ordering is listed.
            var formOrder = sections.OrderBy(s => s.PartOrder).ThenBy(s => s.SectionOrder).ThenBy(s => s.Quarter);
            // The column names are matched exactly and with case. A null or unknown column,
            // including PartName and SectionName, falls to form order.
            var sorted = getSectionModificationDates.SortColumn switch
            {
                "UserName" => sections.OrderBy(s => s.UserName).ThenBy(s => s.LastModified),
                "Quarter" or "QuarterText" => sections.OrderBy(s => s.Quarter).ThenBy(s => s.PartOrder).ThenBy(s => s.SectionOrder),
                "LastModified" => sections.OrderBy(s => s.LastModified),
                _ => formOrder
            };
            var sectionRows = sorted.ToList();
            // Descending is produced by reversing the ascending list, so ties also come out
            // reversed. The direction is compared without case, so "DESC" works, and any other
            // value leaves the list ascending.
            if (string.Equals(getSectionModificationDates.SortDirection, "desc", StringComparison.OrdinalIgnoreCase)) sectionRows.Reverse();

            // The filtered includes load only this report's detail and modification rows. The
            // initiative filter keeps undisposed initiatives of the agency that have at least one
            // such row, sorted by name.
            var initiatives = _context.M3CommunityLevelInitiatives
                .Include(i => i.M3CommunityDetails.Where(d => d.ReportId == reportId)).ThenInclude(d => d.User)
                .Include(i => i.M3CommunityReportModifieds.Where(m => m.ReportId == reportId)).ThenInclude(m => m.User)
                .Where(i => i.AgencyId == agencyId && i.Disposed != 1
                    && (i.M3CommunityDetails.Any(d => d.ReportId == reportId) || i.M3CommunityReportModifieds.Any(m => m.ReportId == reportId)))
                .OrderBy(i => i.InitiativeName).ToList()
                .Select(i =>
                {
                    // The newest detail that has a modification date. Details without a date are
                    // skipped, so DetailsLastModified is null only when none has one.
                    var details = i.M3CommunityDetails.OrderByDescending(d => d.LastModifiedDate).FirstOrDefault(d => d.LastModifiedDate != null);
                    // The newest report modification row of the initiative, or null when it has
                    // details only.
                    var report = i.M3CommunityReportModifieds.OrderByDescending(m => m.Date).FirstOrDefault();
                    return new InitiativeLastModifiedViewModel
                    {
                        InitiativeName = i.InitiativeName,
                        DetailsLastModified = details?.LastModifiedDate,
                        DetailsLastModifiedBy = details?.User?.GetFullName(),
                        ReportLastModified = report?.Date,
                        ReportLastModifiedBy = report?.User?.GetFullName()
                    };
                }).ToList();

            return new SectionModificationDatesViewModel { SectionLastModifieds = sectionRows, InitiativeLastModifieds = initiatives };
        }

        public EditReportDetailsViewModel GetEditReportDetailsViewModel(Guid userLoginGuid)
        {
            // The user is not used; the call only enforces the system administrator check. Unlike
            // selection, every report and work type is listed, with all work types enabled.
            _GetSystemAdmin(userLoginGuid);
            var fundingSources = _context.FundingSources.ToList();
            return new EditReportDetailsViewModel
            {
                Reports = _context.Reports.Include(r => r.Jobs).Include(r => r.ReportGrantNumbers).OrderByDescending(r => r.StartDate).ThenBy(r => r.WorkTypeId)
                    .ToList().Select(r => _GetReportDTO(r, fundingSources)).ToList(),
                WorkTypes = _context.WorkTypes.OrderBy(w => w.Id).Select(w => new WorkTypeDTO { WorkTypeId = w.Id, Name = w.Name, Enabled = true }).ToList()
            };
        }

        /// <summary>
        /// Saves a report's details (a ReportId of 0 adds a report), its jobs (an Id of 0 adds a
        /// job) and its grant numbers. Job names that are not disposed must differ.
        /// </summary>
        public SaveReportResponse SaveReport(ReportDTO reportDTO, User user)
        {
            // Unlike the other methods, missing rights return a failed response instead of
            // throwing.
            if (user == null || !user.IsUserType(UserTypeEnum.SystemAdministrator)) return new SaveReportResponse { Success = false, Message = "Invalid Permissions" };

            // Disposed and blank names are ignored, and names are compared trimmed and without
            // case. For example, "Intake" and " intake " together report the duplicate "Intake",
            // the trimmed name of the first job in the group.
            var duplicateJobNames = (reportDTO.Jobs ?? new List<JobDTO>()).Where(j => !j.Disposed && !string.IsNullOrWhiteSpace(j.Name))
                .GroupBy(j => j.Name.Trim(), StringComparer.OrdinalIgnoreCase).Where(g => g.Count() > 1).Select(g => g.Key).ToList();
            if (duplicateJobNames.Count > 0) return new SaveReportResponse { Success = false, Message = "Job names must be unique.", DuplicateJobNames = duplicateJobNames };

            // Id 0 adds a new tracked report. Any other id must exist, or Single throws, and its
            // jobs and grant numbers are loaded for the matching below.
            var report = reportDTO.ReportId == 0
                ? _context.Reports.Add(new Report()).Entity
                : _context.Reports.Include(r => r.Jobs).Include(r => r.ReportGrantNumbers).Single(r => r.ReportId == reportDTO.ReportId);
            // The details are the properties that the report and the DTO share, the id aside.
            foreach (var property in typeof(Report).GetProperties().Where(p => p.Name != nameof(Report.ReportId)))
            {
                // A property is copied only when the DTO has one of the same name and the exact
                // same type, so an int? beside an int is skipped. Collections whose element types
                // differ, such as the jobs, are left to the loops below. Report properties the DTO
                // lacks keep their stored values.
                var dtoProperty = typeof(ReportDTO).GetProperty(property.Name);
                if (dtoProperty != null && dtoProperty.PropertyType == property.PropertyType) property.SetValue(report, dtoProperty.GetValue(reportDTO));
            }

            foreach (var jobDTO in reportDTO.Jobs ?? new List<JobDTO>())
            {
                // Id 0 never matches, so it always adds a job, and so does an id that the report
                // does not have. Jobs left out of the DTO are not removed; disposal is only
                // through the Disposed flag.
                var job = report.Jobs.SingleOrDefault(j => jobDTO.Id != 0 && j.Id == jobDTO.Id);
                if (job == null) report.Jobs.Add(job = new Job());
                job.Name = jobDTO.Name;
                job.Description = jobDTO.Description;
                job.Braided = jobDTO.Braided;
                job.Disposed = jobDTO.Disposed;
            }
            foreach (var fundingSource in reportDTO.FundingSources ?? new List<ReportFundingSourceDTO>())
            {
                // Grant numbers are matched by funding source, and a missing one is added. Funding
                // sources left out of the DTO keep their stored rows.
                var grantNumber = report.ReportGrantNumbers.SingleOrDefault(g => g.FundingSourceId == fundingSource.FundingSourceId);
                if (grantNumber == null) report.ReportGrantNumbers.Add(grantNumber = new ReportGrantNumber { FundingSourceId = fundingSource.FundingSourceId });
                grantNumber.GrantNumber = fundingSource.GrantNumber;
                grantNumber.ExpirationDate = fundingSource.ExpirationDate;
            }
            // The report, its jobs and its grant numbers are written in one save. The new report's
            // key is assigned on insert.
            _context.SaveChanges();

            return new SaveReportResponse { Success = true, Message = "Report saved." };
        }

        public void ToggleReportAdminLock(int reportId, Guid userLoginGuid)
        {
            _GetSystemAdmin(userLoginGuid);
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            // A null lock counts as unlocked, so null and false both become true, and true becomes
            // false.
            report.AdminLock = report.AdminLock != true;
            _context.SaveChanges();
        }

        /// <summary>
        /// The report's military status sections take the questions of the same section in the
        /// report before (text, short text, help, XML tag and flags, matched by order); questions
        /// that section has and this one lacks are added.
        /// </summary>
        public void UpdateMilitaryStatusQuestions(int reportId, Guid userLoginGuid)
        {
            _GetSystemAdmin(userLoginGuid);
            // Only sections of this report that have a previous section, and whose name or text
            // contains "military" in any case, are included. Both sections' questions are loaded
            // for the matching.
            var sections = _context.Sections.Include(s => s.Questions).Include(s => s.PreviousSection).ThenInclude(p => p.Questions)
                .Where(s => s.Part.ReportId == reportId && s.PreviousSectionId != null
                    && ((s.Sname ?? "").ToLower().Contains("military") || (s.Stext ?? "").ToLower().Contains("military"))).ToList();
            foreach (var section in sections)
            {
                foreach (var previousQuestion in section.PreviousSection.Questions)
                {
                    // Questions are matched by Qorder, and when several share an order, the first
                    // is updated. A previous question without a match is added with its order.
                    // Questions that exist only in this section are left unchanged.
                    var question = section.Questions.FirstOrDefault(q => q.Qorder == previousQuestion.Qorder);
                    if (question == null) section.Questions.Add(question = new Question { Qorder = previousQuestion.Qorder });
                    question.Qtext = previousQuestion.Qtext;
                    question.ShortQuestionText = previousQuestion.ShortQuestionText;
                    question.HelpText = previousQuestion.HelpText;
                    question.XmltagName = previousQuestion.XmltagName;
                    question.OtherColumn = previousQuestion.OtherColumn;
                    question.SpecialXml = previousQuestion.SpecialXml;
                    question.RequiresLivingWageDefinition = previousQuestion.RequiresLivingWageDefinition;
                }
            }
            _context.SaveChanges();
        }

        /// <summary>
        /// Starts a new agreement date with the current agreement document, so that every user
        /// signs it again at the next login.
        /// </summary>
        public void InsertNewUserAgreementDate(Guid userLoginGuid)
        {
            _GetSystemAdmin(userLoginGuid);
            // The latest effective date marks the current agreement, and its file is reused. With
            // no agreement on record, the method throws before adding anything.
            var agreement = _context.UserAgreementInfos.OrderByDescending(a => a.EffectiveDate).FirstOrDefault();
            if (agreement == null) throw new Exception("User Agreement Not Found");
            _context.UserAgreementInfos.Add(new UserAgreementInfo { FilePath = agreement.FilePath, EffectiveDate = DateTime.Now });
            _context.SaveChanges();
        }

        /// <summary>
        /// Gives the help link categories of each work type, and the active links of each
        /// category, consecutive orders from 1 in their current order; archived links keep theirs.
        /// </summary>
        public void UpdateHelpLinks(Guid userLoginGuid)
        {
            _GetSystemAdmin(userLoginGuid);
            var types = _context.CoposHelpLinkTypes.Include(t => t.CoposHelpLinks).ToList();
            // Each work type is numbered on its own, starting at 1. For example, categories with
            // Torder 5, 5 and 9 and ids 3, 1 and 2 become id 1 → 1, id 3 → 2 and id 2 → 3, since
            // ties fall back to the id.
            foreach (var workTypeTypes in types.GroupBy(t => t.WorkTypeId))
            {
                int typeOrder = 1;
                foreach (var type in workTypeTypes.OrderBy(t => t.Torder).ThenBy(t => t.HelpLinkTypeId))
                {
                    type.Torder = typeOrder++;
                    int linkOrder = 1;
                    // A null Archived flag counts as active, and the same id tie-break applies.
                    // Archived links keep their Lorder, so they may share numbers with the
                    // renumbered ones.
                    foreach (var link in type.CoposHelpLinks.Where(l => l.Archived != true).OrderBy(l => l.Lorder).ThenBy(l => l.HelpLinkId))
                        link.Lorder = linkOrder++;
                }
            }
            _context.SaveChanges();
        }

        /// <summary>
        /// Adds to each section of the report the additional indicator column that the same
        /// section had in the report before, where it lacks one.
        /// </summary>
        public void InsertNewAdditionalIndicatorQuestions(int reportId, Guid userLoginGuid)
        {
            _GetSystemAdmin(userLoginGuid);
            // The enum is cast once so that the query compares it with the int HeadingTypeId.
            int additionalIndicator = (int)HeadingTypeEnum.AdditionalIndicator;
            // The filter picks only sections that lack the column while their previous section has
            // it. Running the method twice therefore adds nothing the second time.
            var sections = _context.Sections.Include(s => s.PreviousSection).ThenInclude(p => p.Headings)
                .Where(s => s.Part.ReportId == reportId && !s.Headings.Any(h => h.HeadingTypeId == additionalIndicator)
                    && s.PreviousSection.Headings.Any(h => h.HeadingTypeId == additionalIndicator)).ToList();
            foreach (var section in sections)
            {
                // When the previous section has more than one such heading, only the first one
                // loaded is copied.
                var heading = section.PreviousSection.Headings.First(h => h.HeadingTypeId == additionalIndicator);
                // The copy is attached through SectionId and added to the Headings set directly,
                // not to the section's collection.
                _context.Headings.Add(new Heading
                {
                    SectionId = section.SectionId, Htext = heading.Htext, Horder = heading.Horder, QuestionType = heading.QuestionType, AnswerTypeId = heading.AnswerTypeId,
                    HelpText = heading.HelpText, Required = heading.Required, Cfdaballoon = heading.Cfdaballoon, MaxLength = heading.MaxLength, HeadingTypeId = additionalIndicator
                });
            }
            _context.SaveChanges();
        }

        public int? GetWorkTypeId(int reportId)
        {
            // Returns null when no report has the id, and also when the report has no work type.
            return _context.Reports.Where(r => r.ReportId == reportId).Select(r => r.WorkTypeId).SingleOrDefault();
        }

        /// <summary>
        /// Records the work type chosen in the session, as the active users list shows it.
        /// </summary>
        public void SetSessionWorkTypeId(int workTypeId, Guid userLoginGuid)
        {
            // A missing active login throws. Otherwise the work type is stored on the login row as
            // given.
            var userLogin = new User(_context).GetActiveUserLogin(userLoginGuid, false);
            if (userLogin == null) throw new Exception("User Not Found");
            userLogin.WorkTypeId = workTypeId;
            _context.SaveChanges();
        }
    }
}

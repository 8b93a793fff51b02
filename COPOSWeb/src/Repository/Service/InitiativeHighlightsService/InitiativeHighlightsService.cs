/*
 * Collects the reportable initiatives of one report across agencies, for system administrators
 * only; every public method first checks the login through _GetSystemAdministrator.
 * GetInitiativeHighlightsViewModel builds one row per initiative, or one empty row for an agency
 * with none, and counts initiatives by indicator and partner type. The same model feeds
 * _GenerateExcelFile, which writes an .xlsx into the uploads folder for download or for sending by
 * email. GetInitiativeDashboardViewModel counts the same initiatives by agency, domain, indicator
 * type, partner type, duration and starting year.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.Service.EmailService;
using COPOSWeb.Repository.ViewModel.InitiativeDashboard;
using COPOSWeb.Repository.ViewModel.InitiativeHighlights;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace COPOSWeb.Repository.Service.InitiativeHighlightsService
{
    /// <summary>
    /// The state office's view of every agency's reportable initiatives in a report: the
    /// highlights list (also as a spreadsheet, downloaded or mailed) and the dashboard's counts.
    /// </summary>
    public class InitiativeHighlightsService : IInitiativeHighlightsService
    {
        private readonly COPOSWebContext _context;
        private readonly IConfiguration _configuration;
        private readonly IEmailService _emailService;
        private readonly IInitiativeManagementService _initiativeManagementService;

        public InitiativeHighlightsService(COPOSWebContext context, IConfiguration configuration, IEmailService emailService, IInitiativeManagementService initiativeManagementService)
        {
            _context = context;
            _configuration = configuration;
            _emailService = emailService;
            _initiativeManagementService = initiativeManagementService;
        }

        /// <summary>
        /// Throws "Invalid Permissions" when the login guid matches no user or the user is not a
        /// system administrator.
        /// </summary>
        private User _GetSystemAdministrator(Guid userLoginGuid)
        {
            var loggedInUser = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            if (loggedInUser == null || !loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator)) throw new Exception("Invalid Permissions");
            return loggedInUser;
        }

        /// <summary>
        /// Non-reportable initiatives are left out of both the highlights and the dashboard.
        /// </summary>
        private List<InitiativeDTO> _GetInitiatives(int reportId, User loggedInUser) =>
            _initiativeManagementService.GetInitiativeDTOs(new GetInitiativesDTO { ReportId = reportId, ExcludeNonReportable = true }, loggedInUser);

        /// <summary>
        /// Counts the lists that contain any of the given types, so each initiative row counts
        /// once. For example, a row holding both civic engagement goals adds 1 to the civic total,
        /// not 2.
        /// </summary>
        private static int _CountIndicatorTypes(IEnumerable<List<int>> typeIds, params InitiativeIndicatorType[] types) =>
            typeIds.Count(ids => types.Any(t => ids.Contains((int)t)));

        public InitiativeHighlightsViewModel GetInitiativeHighlightsViewModel(int reportId, Guid userLoginGuid)
        {
            var loggedInUser = _GetSystemAdministrator(userLoginGuid);
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            var initiatives = _GetInitiatives(reportId, loggedInUser);
            // A report without a work type is treated as CSBG when building agency short names.
            var workTypeId = report.WorkTypeId ?? (int)WorkTypeEnum.CSBG;
            // An agency that is not disposed is listed if it reports on this report or has an
            // initiative in it, sorted by agency name; the IsReportingEntity test runs in memory.
            var agencies = _context.Agencies.Where(a => a.Disposed != true).OrderBy(a => a.AgencyName).ToList()
                .Where(a => a.IsReportingEntity(reportId) || initiatives.Any(i => i.AgencyId == a.AgencyId)).ToList();

            // An agency without initiatives still gets its row, so that it shows as having none.
            var rows = agencies.SelectMany<Agency, AgencyInitiativeViewModel>(a =>
            {
                var agencyInitiatives = initiatives.Where(i => i.AgencyId == a.AgencyId).ToList();
                if (agencyInitiatives.Count == 0)
                    return [new AgencyInitiativeViewModel { AgencyId = a.AgencyId, AgencyName = a.AgencyName, AgencyShortName = a.GetShortName(workTypeId), UltimateIndicatorTypeIds = [], PartnerTypeIds = [], ReportIndicatorTypeIds = [] }];
                // Indicator and partner type ids are made distinct. A partner type counts only
                // when its partner text is not blank. Community shows the Other text when Other is
                // set, and otherwise the community text.
                return agencyInitiatives.Select(i => new AgencyInitiativeViewModel
                {
                    AgencyId = a.AgencyId,
                    HasInitiatives = true,
                    AgencyName = a.AgencyName,
                    AgencyShortName = a.GetShortName(workTypeId),
                    InitiativeId = i.InitiativeId,
                    InitiativeName = i.InitiativeName,
                    StartDate = i.StartDate,
                    Status = i.Status?.StatusText ?? "",
                    UltimateIndicatorTypeIds = i.Indicators.Select(x => x.IndicatorTypeId).Distinct().ToList(),
                    Progress = i.Progress?.ProgressText ?? "",
                    PartnerTypeIds = i.Partners.Where(p => !string.IsNullOrWhiteSpace(p.Partners)).Select(p => p.PartnerType.PartnerTypeId).Distinct().ToList(),
                    Community = i.Community == null ? "" : i.Community.Other ? i.Community.OtherText ?? "" : i.Community.CommunityText ?? "",
                    QuestionsWithNoResponse = string.Join(" ", InitiativeManagementService.InitiativeManagementService.GetErrorMessages(i)),
                    ReportIndicatorTypeIds = i.Indicators.Where(x => x.SelectedAsOutcomeForThisReportYear).Select(x => x.IndicatorTypeId).Distinct().ToList()
                });
            }).ToList();

            // Totals use only real initiative rows, so the placeholder rows for agencies without
            // initiatives do not count toward TotalNonePartners.
            var withInitiatives = rows.Where(r => r.HasInitiatives).ToList();
            var ultimate = withInitiatives.Select(r => r.UltimateIndicatorTypeIds).ToList();
            var reported = withInitiatives.Select(r => r.ReportIndicatorTypeIds).ToList();
            int Partners(InitiativePartnerType type) => withInitiatives.Count(r => r.PartnerTypeIds.Contains((int)type));
            return new InitiativeHighlightsViewModel
            {
                ReportName = report.Name,
                Initiatives = rows,
                TotalEmploymentUltimateIndicators = _CountIndicatorTypes(ultimate, InitiativeIndicatorType.Employment),
                TotalEducationUltimateIndicators = _CountIndicatorTypes(ultimate, InitiativeIndicatorType.EducationAndCognitiveDevelopment),
                TotalInfrastructureUltimateIndicators = _CountIndicatorTypes(ultimate, InitiativeIndicatorType.InfrastructureAndAssetBuilding),
                TotalHousingUltimateIndicators = _CountIndicatorTypes(ultimate, InitiativeIndicatorType.Housing),
                TotalHealthUltimateIndicators = _CountIndicatorTypes(ultimate, InitiativeIndicatorType.HealthAndSocial),
                TotalCommunityUltimateIndicators = _CountIndicatorTypes(ultimate, InitiativeIndicatorType.CommunitySupport),
                TotalEmergencyUltimateIndicators = _CountIndicatorTypes(ultimate, InitiativeIndicatorType.EmergencyManagement),
                TotalCivicUltimateIndicators = _CountIndicatorTypes(ultimate, InitiativeIndicatorType.CivicEngagementGoal2, InitiativeIndicatorType.CivicEngagementGoal3),
                TotalEducationPartners = Partners(InitiativePartnerType.EducationalInstitutions),
                TotalCommunityPartners = Partners(InitiativePartnerType.CommunityBasedOrganizations),
                TotalPrivatePartners = Partners(InitiativePartnerType.PrivateSector),
                TotalPublicPartners = Partners(InitiativePartnerType.PublicSecotr),
                TotalFaithPartners = Partners(InitiativePartnerType.FaithBasedOrganizations),
                TotalOtherPartners = Partners(InitiativePartnerType.Other),
                TotalNonePartners = withInitiatives.Count(r => r.PartnerTypeIds.Count == 0),
                TotalEmploymentReportIndicators = _CountIndicatorTypes(reported, InitiativeIndicatorType.Employment),
                TotalEducationReportIndicators = _CountIndicatorTypes(reported, InitiativeIndicatorType.EducationAndCognitiveDevelopment),
                TotalInfrastructureReportIndicators = _CountIndicatorTypes(reported, InitiativeIndicatorType.InfrastructureAndAssetBuilding),
                TotalHousingReportIndicators = _CountIndicatorTypes(reported, InitiativeIndicatorType.Housing),
                TotalHealthReportIndicators = _CountIndicatorTypes(reported, InitiativeIndicatorType.HealthAndSocial),
                TotalCommunityReportIndicators = _CountIndicatorTypes(reported, InitiativeIndicatorType.CommunitySupport),
                TotalEmergencyReportIndicators = _CountIndicatorTypes(reported, InitiativeIndicatorType.EmergencyManagement),
                TotalCivicReportIndicators = _CountIndicatorTypes(reported, InitiativeIndicatorType.CivicEngagementGoal2, InitiativeIndicatorType.CivicEngagementGoal3)
            };
        }

        /// <summary>
        /// Mails the spreadsheet to the calling administrator. The generated file is deleted after
        /// sending.
        /// </summary>
        public void EmailExcelFile(int reportId, Guid userLoginGuid)
        {
            var loggedInUser = _GetSystemAdministrator(userLoginGuid);
            var model = GetInitiativeHighlightsViewModel(reportId, userLoginGuid);
            _emailService.SendEmail(new EmailParams
            {
                Recipients = [loggedInUser.Email],
                Subject = $"Initiative Highlights {model.ReportName}",
                Body = $"The initiative highlights of {model.ReportName} are attached.",
                ToName = loggedInUser.GetFullName(),
                AttachmentPaths = [_GenerateExcelFile(model)],
                DeleteAttachmentsAfterSending = true,
                Signature = true,
                WorkTypeId = (int)WorkTypeEnum.CSBG
            });
        }

        /// <summary>
        /// The file is opened with FileShare.None, so no other handle can open it while the stream
        /// is in use.
        /// </summary>
        public FileStream DownloadExcelFile(int reportId, Guid userLoginGuid)
        {
            var path = _GenerateExcelFile(GetInitiativeHighlightsViewModel(reportId, userLoginGuid));
            // DeleteOnClose removes the generated file once the caller disposes the stream.
            return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None, 4096, FileOptions.DeleteOnClose);
        }

        /// <summary>
        /// One row for each initiative, its indicator and partner types by name.
        /// </summary>
        private string _GenerateExcelFile(InitiativeHighlightsViewModel model)
        {
            // Names are looked up by id, and ShortText falls back to the full name when it is
            // null.
            var typeNames = _context.M3StrategyTypes.ToDictionary(t => t.StrategyTypeId, t => t.ShortText ?? t.StrategyType);
            var partnerNames = _context.M3InitiativePartnerTypes.ToDictionary(p => p.PartnershipId, p => p.ShortText ?? p.PartnershipType);
            // Lists one name per line. An id missing from the dictionary gives an empty line.
            string Names(List<int> ids, Dictionary<int, string> names) => string.Join(Environment.NewLine, ids.Select(id => names.GetValueOrDefault(id, "")));

            // The wrap style is applied to the data cells only; the header row keeps the default
            // style.
            var book = new XSSFWorkbook();
            var wrap = book.CreateCellStyle();
            wrap.WrapText = true;
            wrap.VerticalAlignment = VerticalAlignment.Top;
            var sheet = book.CreateSheet("Initiative Highlights");
            string[] headers = ["Agency", "Initiative", "Start Date", "Status", "Progress", "Community", "Ultimate Indicators", "Partners", "Report Indicators", "Questions With No Response"];
            var header = sheet.CreateRow(0);
            for (var column = 0; column < headers.Length; column++)
            {
                header.CreateCell(column).SetCellValue(headers[column]);
                // Widths are in 1/256 of a character. The Initiative and Questions With No
                // Response columns are wider (12000) than the rest (7000).
                sheet.SetColumnWidth(column, column == 1 || column == 9 ? 12000 : 7000);
            }
            var rowNum = 1;
            // Placeholder rows for agencies without initiatives are skipped, so the sheet lists
            // initiatives only.
            foreach (var initiative in model.Initiatives.Where(i => i.HasInitiatives))
            {
                var row = sheet.CreateRow(rowNum++);
                string[] values = [initiative.AgencyName, initiative.InitiativeName, initiative.StartDate?.ToShortDateString() ?? "", initiative.Status, initiative.Progress, initiative.Community,
                    Names(initiative.UltimateIndicatorTypeIds, typeNames), Names(initiative.PartnerTypeIds, partnerNames), Names(initiative.ReportIndicatorTypeIds, typeNames), initiative.QuestionsWithNoResponse];
                for (var column = 0; column < values.Length; column++)
                {
                    var cell = row.CreateCell(column);
                    cell.SetCellValue(values[column]);
                    cell.CellStyle = wrap;
                }
            }

            // As the search results' file: named by the day and a unique suffix, in the uploads folder.
            var directory = Path.Combine(_configuration.GetValue<string>("DirectoryRoot"), "uploads");
            Directory.CreateDirectory(directory);
            // The file name holds the date as MM-dd-yyyy and a 32-digit hex guid, so two files
            // made on the same day do not clash.
            var path = Path.Combine(directory, "InitiativeHighlights-" + DateTime.Now.ToString("MM-dd-yyyy") + "-" + Guid.NewGuid().ToString("N") + ".xlsx");
            // The stream is closed before the path is returned, so callers can reopen the file or
            // delete it.
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                book.Write(stream);
            }
            return path;
        }

        /// <summary>
        /// Counts of the report's reportable initiatives by agency, domain, partner type, and by
        /// duration and starting year; indicators are counted by their type.
        /// </summary>
        public InitiativeDashboardViewModel GetInitiativeDashboardViewModel(int reportId, Guid userLoginGuid)
        {
            // The administrator check comes before anything is read from the report.
            var loggedInUser = _GetSystemAdministrator(userLoginGuid);
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            var initiatives = _GetInitiatives(reportId, loggedInUser);
            // Unlike the highlights, only agencies that have initiatives appear in
            // InitiativesPerAgency.
            var agencyIds = initiatives.Select(i => i.AgencyId).Distinct().ToList();
            var workTypeId = report.WorkTypeId ?? (int)WorkTypeEnum.CSBG;
            // Initiatives without a start date are left out of the year range.
            var years = initiatives.Where(i => i.StartDate != null).Select(i => i.StartDate!.Value.Year).ToList();
            // A report without a start date falls back to the current year.
            var reportYear = report.StartDate?.Year ?? DateTime.Now.Year;
            // An initiative counts once in each of its domains and partner types, so category
            // totals can add up to more than the number of initiatives. IndicatorsPerCategory
            // instead sums every indicator of the type, and lists only strategy types that have
            // indicator rows. With no dated initiatives, MinYear and MaxYear both equal the report
            // year.
            var model = new InitiativeDashboardViewModel
            {
                ReportYear = reportYear,
                InitiativesPerAgency = _context.Agencies.Where(a => agencyIds.Contains(a.AgencyId)).OrderBy(a => a.AgencyName).ToList().Select(a => new InitiativesPerAgencyViewModel
                {
                    AgencyName = a.AgencyName, AgencyShortName = a.GetShortName(workTypeId), NumInitiatives = initiatives.Count(i => i.AgencyId == a.AgencyId)
                }).ToList(),
                InitiativesPerCategory = _context.M3InitiativeDomains.OrderBy(d => d.DomainId).ToList().Select(d => new InitiativesPerCategoryViewModel
                {
                    CategoryName = d.DomainName, CategoryShortName = d.DomainName, NumInitiatives = initiatives.Count(i => i.Domains.Any(x => x.DomainId == d.DomainId))
                }).ToList(),
                IndicatorsPerCategory = _context.M3StrategyTypes.Where(t => t.M3InitiativeIndicators.Any()).OrderBy(t => t.Order).ToList().Select(t => new IndicatorsPerCategoryViewModel
                {
                    CategoryName = t.StrategyType, CategoryShortName = t.ShortText, NumIndicators = initiatives.Sum(i => i.Indicators.Count(x => x.IndicatorTypeId == t.StrategyTypeId))
                }).ToList(),
                InitiativesPerPartnerType = _context.M3InitiativePartnerTypes.OrderBy(p => p.PartnershipId).ToList().Select(p => new InitiativesPerPartnerTypeViewModel
                {
                    PartnerTypeName = p.PartnershipType, PartnerTypeShortName = p.ShortText,
                    NumInitiatives = initiatives.Count(i => i.Partners.Any(x => x.PartnerType.PartnerTypeId == p.PartnershipId && !string.IsNullOrWhiteSpace(x.Partners)))
                }).ToList(),
                MinYear = years.Count == 0 ? reportYear : years.Min(),
                MaxYear = years.Count == 0 ? reportYear : years.Max(),
                Durations = _context.M3InitiativeDurations.OrderBy(d => d.DurationId).Select(d => new InitiativeDurationDTO { DurationId = d.DurationId, DurationText = d.DurationText }).ToList()
            };
            // Builds one cell per duration and year, from MinYear through MaxYear inclusive. For
            // example, 2019 to 2021 gives three years for each duration. Initiatives with no
            // duration or no start date fall in no cell.
            model.InitiativesByDurationAndYear = model.Durations.SelectMany(d => Enumerable.Range(model.MinYear, model.MaxYear - model.MinYear + 1).Select(year => new InitiativesByDurationAndYearViewModel
            {
                DurationId = d.DurationId!.Value, Year = year, NumInitiatives = initiatives.Count(i => i.Duration?.DurationId == d.DurationId && i.StartDate?.Year == year)
            })).ToList();
            return model;
        }
    }
}

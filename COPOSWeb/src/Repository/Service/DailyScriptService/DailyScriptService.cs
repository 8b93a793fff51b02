/*
 * Runs the daily jobs after checking the caller's access string against configuration, and
 * currently runs one job: finding quality-control inspectors whose end date has passed or falls
 * within QciEndDateNoticeDays. Inspectors, with their agency and its monitor, and the users to
 * mail are read through the database context. Each agency gets one message, built here and handed
 * to the email service. QciEndDateNotificationScript is public and does no access check of its
 * own; only RunDailyScripts checks the string.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.Service.EmailService;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using NLog;

namespace COPOSWeb.Repository.Service.DailyScriptService
{
    /// <summary>
    /// The work a scheduler starts once a day through the API, with the access string of the
    /// setting DailyScripts:AccessString. Its log goes to the DailyScripts log folder (nlog.config).
    /// </summary>
    public class DailyScriptService : IDailyScriptService
    {
        /// <summary>
        /// An inspector's end date is near this many days before it.
        /// </summary>
        public const int QciEndDateNoticeDays = 30;

        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private readonly COPOSWebContext _context;
        private readonly IEmailService _emailService;
        private readonly IConfiguration _configuration;

        public DailyScriptService(COPOSWebContext context, IEmailService emailService, IConfiguration configuration)
        {
            _context = context;
            _emailService = emailService;
            _configuration = configuration;
        }

        public void RunDailyScripts(string accessString)
        {
            // A missing or empty setting refuses every caller, so an unset key can't be matched by
            // an empty access string.
            string expected = _configuration["DailyScripts:AccessString"];
            if (string.IsNullOrEmpty(expected) || accessString != expected)
            {
                _logger.Warn("Daily scripts refused: wrong access string");
                throw new UnauthorizedAccessException("Invalid access string");
            }
            _logger.Info("Daily scripts started");
            QciEndDateNotificationScript();
            _logger.Info("Daily scripts finished");
        }

        /// <summary>
        /// Each agency with quality-control inspectors whose end date has passed or comes within
        /// QciEndDateNoticeDays gets one mail listing them, to its executive directors and local
        /// administrators of WAP, copied to its weatherization monitor.
        /// </summary>
        public void QciEndDateNotificationScript()
        {
            var today = DateTime.Today;
            // Today is taken at midnight, so with today 06/10 the limit is 07/10. Past end dates
            // also pass the filter below, since it has no lower bound.
            var limit = today.AddDays(QciEndDateNoticeDays);
            var inspectors = _context.QualityControlInspectors.Include(i => i.Agency).ThenInclude(a => a.WeatherizationMonitor)
                .Where(i => !i.Disposed && i.EndDate != null && i.EndDate <= limit && i.Agency.Disposed != true).ToList();
            foreach (var agencyInspectors in inspectors.GroupBy(i => i.AgencyId))
            {
                // Every inspector in a group shares one agency, so taking the first one's loaded
                // Agency is enough.
                var agency = agencyInspectors.First().Agency;
                // Only active, non-disposed users with a non-empty email qualify, and only if they
                // are an executive director or local administrator who has the WAP work type.
                var recipients = _context.Users.Where(u => u.AgencyId == agency.AgencyId && u.Active == true && u.Disposed != true && u.Email != null && u.Email != ""
                        && (u.UserTypeId == (int)UserTypeEnum.ExecutiveDirector || u.UserTypeId == (int)UserTypeEnum.LocalAdministrator)
                        && u.UserWorkTypes.Any(w => w.WorkTypeId == (int)WorkTypeEnum.WAP))
                    .Select(u => u.Email).ToList();
                // With no recipients the agency is skipped entirely, so its monitor is not mailed
                // either.
                if (recipients.Count == 0)
                {
                    _logger.Warn($"QCI end date notice: agency {agency.AgencyId} has no one to mail");
                    continue;
                }
                var lines = agencyInspectors.OrderBy(i => i.EndDate).ThenBy(i => i.LastName).Select(i =>
                    $"{i.FirstName} {i.LastName} ({i.QciNo}): certification {(i.EndDate.Value.Date < today ? "ended" : "ends")} {i.EndDate.Value:MM/dd/yyyy}");
                _emailService.SendEmail(new EmailParams
                {
                    Recipients = recipients,
                    Cc = string.IsNullOrWhiteSpace(agency.WeatherizationMonitor?.Email) ? new List<string>() : new List<string> { agency.WeatherizationMonitor.Email },
                    Subject = "Quality Control Inspector Certification End Dates",
                    Header = agency.AgencyName,
                    Body = "The certification of these quality control inspectors has ended or ends within " + QciEndDateNoticeDays + " days:" + Environment.NewLine
                        + string.Join(Environment.NewLine, lines) + Environment.NewLine + Environment.NewLine
                        + "Please update their certification dates on the Quality Control Inspectors page.",
                    Signature = true,
                    WorkTypeId = (int)WorkTypeEnum.WAP,
                });
                _logger.Info($"QCI end date notice sent for agency {agency.AgencyId}: {agencyInspectors.Count()} inspector(s)");
            }
        }
    }
}

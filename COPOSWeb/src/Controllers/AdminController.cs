/*
 * Serves the admin area's MVC pages, and most actions only render their view with no model.
 * ViewLogs, ThrowException, DeleteLogFiles, LogFile and AdminReportStatus first need a "utoken"
 * cookie and return Forbid without it. All but ThrowException then parse that cookie as a Guid and
 * pass it to a service. LogFile asks for the same log listing as ViewLogs and serves a file only
 * if its name appears there. AdminReportStatus also reads a "selectedReportId" cookie and an
 * optional "quarter" query value before building its model.
 */
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.Service.ViewLogsService;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    public class AdminController : Controller
    {
        /// <summary>
        /// Both services come from dependency injection through the constructor, and the controller
        /// keeps no other state between requests.
        /// </summary>
        private readonly IViewLogsService _viewLogsService;
        private readonly IReportSubmissionService _reportSubmissionService;

        public AdminController(IViewLogsService viewLogsService, IReportSubmissionService reportSubmissionService)
        {
            _viewLogsService = viewLogsService;
            _reportSubmissionService = reportSubmissionService;
        }

        public IActionResult Alerts()
        {
            return View();
        }

        public IActionResult ReviewOverrides()
        {
            return View();
        }

        public IActionResult ReviewApprovedOverrides()
        {
            return View();
        }

        public IActionResult OsTransactionLog()
        {
            return View();
        }

        public IActionResult InitiativeHighlights()
        {
            return View();
        }

        public IActionResult InitiativeDashboard()
        {
            return View();
        }

        public IActionResult ActiveUsers()
        {
            return View();
        }

        public IActionResult Admin()
        {
            return View();
        }

        public IActionResult EditReportDetailS()
        {
            return View();
        }

        public IActionResult SmartFormsExport()
        {
            return View();
        }

        public IActionResult XmlExport()
        {
            return View();
        }

        public IActionResult MigrateReportContent()
        {
            return View();
        }

        public IActionResult EmailAllUsers()
        {
            return View();
        }

        public IActionResult ViewLogs()
        {
            // Guid.Parse further down throws FormatException when the cookie is present but is not
            // a GUID, so only a missing cookie becomes Forbid.
            string logInToken;
            if (!Request.Cookies.TryGetValue("utoken", out logInToken))
                return Forbid();

            var viewModel = _viewLogsService.GetViewLogsViewModel(Guid.Parse(logInToken));
            return View(viewModel);
        }

        public IActionResult ThrowException()
        {
            string logInToken;
            if (!Request.Cookies.TryGetValue("utoken", out logInToken))
                return Forbid();

            // Once the cookie check passes, this action never returns a result, and the exception
            // propagates out of the action.
            throw new Exception("Exception Thrown");
        }

        public IActionResult DeleteLogFiles()
        {
            string logInToken;
            if (!Request.Cookies.TryGetValue("utoken", out logInToken))
                return Forbid();

            // The deletion is left entirely to the service, keyed by the login token, and the view
            // is then rendered without a model.
            _viewLogsService.DeleteLogFiles(Guid.Parse(logInToken));

            return View();
        }

        /// <summary>
        /// The download each log file's Url names; only a file the log view lists is served.
        /// </summary>
        public IActionResult LogFile(string filename, bool dailyScript)
        {
            string logInToken;
            if (!Request.Cookies.TryGetValue("utoken", out logInToken))
                return Forbid();

            var viewModel = _viewLogsService.GetViewLogsViewModel(Guid.Parse(logInToken));
            // The flag picks which listed set to search, and the name must equal a listed Filename
            // exactly, using ordinal and case-sensitive string equality. A name the listing does
            // not contain gets 404 before any path is built.
            if (!(dailyScript ? viewModel.DailyScriptLogs : viewModel.ErrorLogs).Any(f => f.Filename == filename))
                return NotFound();

            // The same flag selects the directory, so a name taken from the error logs is never
            // looked up among the daily script logs.
            string directory = dailyScript ? ViewLogsService.DailyScriptLogsDirectory : ViewLogsService.LogsDirectory;
            // Passing the name as the download name makes the response an attachment with that
            // file name, and the content type is text/plain.
            return PhysicalFile(Path.Combine(directory, filename), "text/plain", filename);
        }

        public IActionResult ContentManagement()
        {
            return View();
        }

        public IActionResult AutoCompleteManagement()
        {
            return View();
        }

        public IActionResult ValidationRuleManagement()
        {
            return View();
        }

        public IActionResult ValidationWarningManagement()
        {
            return View();
        }

        public IActionResult AdminReportStatus()
        {
            string logInToken;
            if (!Request.Cookies.TryGetValue("utoken", out logInToken))
                return Forbid();

            // Convert.ToInt32 throws FormatException on a non-numeric cookie, while a missing
            // cookie returns 404.
            int reportId;
            string strReportId;
            if (Request.Cookies.TryGetValue("selectedReportId", out strReportId))
                reportId = Convert.ToInt32(strReportId);
            else
                return NotFound();

            // Request.Query returns StringValues, which joins repeated keys with commas. So
            // "?quarter=3" gives 3, while "?quarter=2&quarter=3" becomes "2,3", fails TryParse and
            // leaves quarter null, as does an absent or non-numeric value.
            int? quarter = null;
            if (int.TryParse(Request.Query["quarter"], out int q))
                quarter = q;

            var viewModel = _reportSubmissionService.GetAdminReportStatusViewModel(reportId, quarter, Guid.Parse(logInToken));
            return View(viewModel);
        }

        public IActionResult TransactionLog()
        {
            return View();
        }

        public IActionResult YearToYearManagement()
        {
            return View();
        }

        public IActionResult WorkPlanAllocationManagement()
        {
            return View();
        }

        public IActionResult ReviewAgencyWorkPlans()
        {
            return View();
        }

        public IActionResult HelpManagement()
        {
            return View();
        }

        public IActionResult QCLog()
        {
            return View();
        }

        public IActionResult AdminEmailListing()
        {
            return View();
        }

        public IActionResult OrganizationalStandardsManagement()
        {
            return View();
        }

        public IActionResult ManageDocumentationTypes()
        {
            return View();
        }

        public IActionResult ManageStandardDocumentationTypes()
        {
            return View();
        }

        public IActionResult CfdaManagement()
        {
            return View();
        }

        public IActionResult WorkPlanContentManagement()
        {
            return View();
        }

        public IActionResult ReviewAgencyDiscretionaryRequests()
        {
            return View();
        }

        public IActionResult Scripts()
        {
            return View();
        }

        public IActionResult ReviewAgencyQuestionnaires()
        {
            return View();
        }

        public IActionResult RiskLevelManagement()
        {
            return View();
        }

        public IActionResult MonitoringLetterParagraphs()
        {
            return View();
        }

        public IActionResult CaresMapping()
        {
            return View();
        }

        public IActionResult ManageDiscretionaryQuestions()
        {
            return View();
        }

        public IActionResult BannerMessageManagement()
        {
            return View();
        }

        public IActionResult NewsAndNotesManagement()
        {
            return View();
        }

        public IActionResult DailyScriptsTest()
        {
            return View();
        }

        public IActionResult AgencyMonitoringDashboard()
        {
            return View();
        }

        public IActionResult AgencyMonitoring()
        {
            return View();
        }
    }
}

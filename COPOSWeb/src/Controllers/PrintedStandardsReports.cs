/*
 * Renders the standards (osReport) and board (boardReport) print pages for PrintReportController.
 * Being a static class, it pulls its services from the request's service provider rather than
 * through a constructor. It first works out the agency and parses the shared query options. It
 * then checks access in two layers: a per-user gate for plain users, then a restriction on
 * cross-agency report kinds for users who cannot see all agencies. It picks the view model by the
 * lowercased report name, and an unknown name yields 404. A found model goes to
 * PrintOsReport.cshtml with a timestamp and the user's full name.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    /// <summary>
    /// The standards and board documents of /Auth/PrintReport, chosen by ?osReport=monthly, unmet,
    /// board, compliance, summary or performance, or ?boardReport=listing, signin, aggregate or
    /// compliance, shown by Views/Auth/PrintOsReport.cshtml. The standards reports are open to the
    /// users the DownloadReports menu gives OsPermissions, the board reports to those it gives
    /// BoardPermissions; the reports across agencies to administrators and aggregate users only.
    /// An agency report is of the agency chosen (agencyId, else the selectedAgencyId cookie) for
    /// those two, of the user's own agency for everyone else.
    /// </summary>
    public static class PrintedStandardsReports
    {
        /// <summary>
        /// Expects the query to carry osReport or boardReport. Without osReport it takes the board
        /// path, where an absent boardReport reads as an empty name and ends in 404.
        /// </summary>
        public static IActionResult Print(Controller controller, User user)
        {
            var services = controller.HttpContext.RequestServices;
            var context = services.GetRequiredService<COPOSWebContext>();
            var query = controller.Request.Query;
            bool allAgencies = user.IsUserType(UserTypeEnum.SystemAdministrator) || user.IsUserType(UserTypeEnum.AggregateReadonly);
            bool plainUser = user.IsUserType(UserTypeEnum.User);
            int agencyId = user.AgencyId;
            // Only administrators and aggregate read-only users may switch agency. The query
            // agencyId beats the cookie, and if neither parses they keep their own agency;
            // everyone else always gets user.AgencyId.
            if (allAgencies && (int.TryParse(query["agencyId"], out var chosen) || int.TryParse(controller.Request.Cookies["selectedAgencyId"], out chosen)))
                agencyId = chosen;
            // Parsed with the invariant culture, so "1.5" means 1.5 on any server locale. Zero, a
            // negative value, or an absent or unparsable value falls back to 1.
            decimal fontMultiplier = decimal.TryParse(query["fontMultiplier"], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out var f) && f > 0 ? f : 1;
            // True only when the value parses as a boolean true, case-insensitively; an absent
            // value or "yes" reads as false.
            bool Flag(string name) => bool.TryParse(query[name], out var value) && value;
            // Falls back to the given default when the key is absent or does not parse as an
            // integer.
            int Number(string name, int otherwise) => int.TryParse(query[name], out var value) ? value : otherwise;

            object model;
            if (query.ContainsKey("osReport"))
            {
                // Plain users need at least one OsPermissions row of their own with ReadAccess;
                // other user types skip this check.
                if (plainUser && !context.OsPermissions.Any(p => p.UserId == user.UserId && p.ReadAccess))
                    return controller.StatusCode(StatusCodes.Status403Forbidden);
                var osReportService = services.GetRequiredService<IOsReportService>();
                // Lowercased, so "Monthly" and "monthly" choose the same report.
                string report = query["osReport"].ToString().ToLowerInvariant();
                // These three span agencies. Users outside allAgencies are refused them even when
                // they passed the permission check above.
                if (!allAgencies && (report == "compliance" || report == "summary" || report == "performance"))
                    return controller.StatusCode(StatusCodes.Status403Forbidden);
                // reportType defaults to All when absent.
                model = report switch
                {
                    "monthly" => osReportService.GetOsMonthlyReportViewModel(agencyId, Flag("showDocuments"), fontMultiplier),
                    "unmet" => osReportService.GetUnmetStandardsReportViewModel(agencyId, user.UserId, fontMultiplier),
                    "board" => osReportService.GetBoardStandardsReportViewModel(agencyId, user.UserId),
                    "compliance" => osReportService.GetOsComplianceReportViewModel((OsComplianceReportType)Number("reportType", (int)OsComplianceReportType.All), fontMultiplier),
                    "summary" => osReportService.GetOsSummaryReportViewModel(Number("month", DateTime.Today.AddMonths(-1).Month), Number("year", DateTime.Today.AddMonths(-1).Year),
                        !query.ContainsKey("includePublic") || Flag("includePublic"), !query.ContainsKey("includePrivate") || Flag("includePrivate"), fontMultiplier),
                    "performance" => osReportService.GetOsPerformanceReportViewModel(Number("reportId", int.TryParse(controller.Request.Cookies["selectedReportId"], out var reportId) ? reportId : 0)),
                    _ => null
                };
            }
            else
            {
                // Every plain user is refused every board report; no per-user permission is
                // consulted.
                if (plainUser)
                    return controller.StatusCode(StatusCodes.Status403Forbidden);
                var boardReportService = services.GetRequiredService<IBoardReportService>();
                string report = query["boardReport"].ToString().ToLowerInvariant();
                // The aggregate and compliance board reports span agencies, so only allAgencies
                // users reach them.
                if (!allAgencies && (report == "aggregate" || report == "compliance"))
                    return controller.StatusCode(StatusCodes.Status403Forbidden);
                model = report switch
                {
                    "listing" => boardReportService.GetBoardListingViewModel(agencyId, fontMultiplier),
                    "signin" => boardReportService.GetBoardSignInSheetViewModel(agencyId, fontMultiplier),
                    "aggregate" => boardReportService.GetAggregateBoardReportViewModel(fontMultiplier),
                    "compliance" => boardReportService.GetBoardComplianceViewModel(Flag("vacanciesOnly"), fontMultiplier),
                    _ => null
                };
            }
            // Comes after the access checks, so a refused user gets 403 even for an unknown report
            // name.
            if (model == null)
                return controller.NotFound();
            // Server local time, in the same month/day/year, 12-hour format as
            // PrintReportController.
            controller.ViewData["GeneratedOn"] = DateTime.Now.ToString("MM/dd/yyyy h:mm tt");
            controller.ViewData["LoggedInUserName"] = user.GetFullName();
            return controller.View("~/Views/Auth/PrintOsReport.cshtml", model);
        }
    }
}

/*
 * Serves one GET action that renders every printable page through a single Razor view. It
 * authenticates on its own, resolving a login GUID to a User, since it derives from plain
 * Controller and carries no authentication filter. Standards and board documents are handed to
 * PrintedStandardsReports first. Otherwise the action tries document kinds in a fixed order:
 * discretionary request, production plan, work-plan variants, work-plan ESA budget, and finally a
 * report, part, section or initiative. The first kind whose parameter is present wins, so a
 * request carrying several parameters gets only the earliest. Each branch builds a view model,
 * fills GenerateReportDTO with the agency, report and filename, and passes them to _Print.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.ReportSection;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    /// <summary>
    /// The printable documents that the pages open at /Auth/PrintReport, one branch per kind of
    /// document: a production plan, a discretionary request, a work plan (or a part of it), or the
    /// full report of the chosen report and agency, or one part, section or initiative of it, blank
    /// on request. The report and agency default to the ones selected in the cookies. A printed
    /// document hands its own HTML to the ReportGeneration API (see the view), which makes the PDF
    /// file; a report's parts do so only when they are asked to be stored or mailed.
    /// </summary>
    public class PrintReportController(IReportSectionService reportSectionService, IProductionPlanService productionPlanService,
        IDiscretionaryRequestService discretionaryRequestService, IWorkPlanService workPlanService, COPOSWebContext context) : Controller
    {
        private readonly IReportSectionService _reportSectionService = reportSectionService;
        private readonly IProductionPlanService _productionPlanService = productionPlanService;
        private readonly IDiscretionaryRequestService _discretionaryRequestService = discretionaryRequestService;
        private readonly IWorkPlanService _workPlanService = workPlanService;
        /// <summary>
        /// Used only to build the User that resolves the login GUID.
        /// </summary>
        private readonly COPOSWebContext _context = context;

        /// <summary>
        /// The login token comes from the utoken cookie, or, for a page printed from its address by
        /// the ReportGeneration API, from the userLoginGuid in the query.
        /// </summary>
        [HttpGet("Auth/PrintReport")]
        public IActionResult PrintReport([FromQuery] ReportSectionParamsDTO reportSectionParams, [FromQuery] GenerateReportDTO generateReport, bool budgetOnly,
            bool fullWorkPlan, bool workPlanCapAndGoals, bool workPlanBudget, bool workPlanEsaBudget, string? discretionaryRequestReportType, Guid? userLoginGuid)
        {
            // The cookie takes precedence: if utoken holds a valid GUID, any userLoginGuid in the
            // query is overwritten. The query value counts only when the cookie is missing or does
            // not parse.
            if (Request.Cookies.TryGetValue("utoken", out var utoken) && Guid.TryParse(utoken, out var cookieGuid))
                userLoginGuid = cookieGuid;
            // With neither a usable cookie nor a query GUID, or with a GUID matching no user, the
            // request gets 401. Past this point userLoginGuid is non-null, which is why the
            // branches below can use .Value.
            var user = userLoginGuid == null ? null : new User(_context).GetUserFromLoginGuid(userLoginGuid.Value);
            if (user == null)
                return Unauthorized();
            // The mere presence of either key, whatever its value, routes to the standards and
            // board documents before any report or agency defaults are applied.
            if (Request.Query.ContainsKey("osReport") || Request.Query.ContainsKey("boardReport"))
                return PrintedStandardsReports.Print(this, user);
            // A ReportId in the query wins; the selectedReportId cookie fills it only when absent.
            // A missing or unparsable cookie leaves it null, which sends the branches that need it
            // to NotFound.
            if (reportSectionParams.ReportId == null && int.TryParse(Request.Cookies["selectedReportId"], out var reportId))
                reportSectionParams.ReportId = reportId;
            // A system administrator gets the query AgencyId if given, else the selectedAgencyId
            // cookie if it parses, else their own agency. Any other user always gets
            // user.AgencyId; for example, a user sending AgencyId=7 still prints their own agency.
            // This local value feeds only the production-plan and work-plan branches.
            int agencyId = reportSectionParams.AgencyId != null && user.IsUserType(UserTypeEnum.SystemAdministrator) ? reportSectionParams.AgencyId.Value
                : user.IsUserType(UserTypeEnum.SystemAdministrator) && int.TryParse(Request.Cookies["selectedAgencyId"], out var selectedAgencyId) ? selectedAgencyId : user.AgencyId;
            ViewData["BudgetOnly"] = budgetOnly;

            // This branch ignores the agencyId worked out above: the agency and report are taken
            // from the request's own view model further down.
            if (generateReport.DiscretionaryRequestId != null)
            {
                int discretionaryRequestId = generateReport.DiscretionaryRequestId.Value;
                // The WAP budget is loaded only when the request has a production plan. Its
                // presence also switches the page to landscape.
                int? productionPlanId = _discretionaryRequestService.GetDiscretionaryRequestProductionPlanId(discretionaryRequestId);
                var wapBudget = productionPlanId != null ? _productionPlanService.GetWapBudgetViewModelForDiscretionaryRequest(discretionaryRequestId, user) : null;
                var request = _discretionaryRequestService.GetDiscretionaryRequestViewModel(discretionaryRequestId, 0, productionPlanId, wapBudget, user);
                ViewData["WapBudget"] = wapBudget;
                // budgetOnly overrides whatever report type was asked for and forces "budget".
                ViewData["DiscretionaryRequestReportType"] = budgetOnly ? "budget" : discretionaryRequestReportType;
                if (discretionaryRequestReportType == "esaBudget")
                    ViewData["EsaBudget"] = _workPlanService.GetEsaBudgetViewModel(new GetEsaBudgetDTO { DiscretionaryRequestId = discretionaryRequestId }, userLoginGuid.Value);
                generateReport.AgencyId = request.AgencyId;
                generateReport.ReportId = request.DiscretionaryRequest.ReportId;
                generateReport.ProductionPlanId = productionPlanId;
                // For example, budgetOnly gives " Budget", type "narrative" gives " Narrative",
                // and a null or unknown type gives no suffix, so the name becomes the agency short
                // name followed by the request name.
                string suffix = budgetOnly || discretionaryRequestReportType == "budget" ? " Budget" : discretionaryRequestReportType == "narrative" ? " Narrative" : discretionaryRequestReportType == "esaBudget" ? " ESA Budget" : "";
                return _Print(request, generateReport, $"{request.AgencyShortName} {request.DiscretionaryRequest.Name}{suffix}", wapBudget != null ? "Landscape" : "Portrait");
            }
            if (generateReport.ProductionPlanId != null)
            {
                // Always landscape. Underscores in the service's filename become spaces, so
                // "A_B_Plan" prints as "A B Plan", plus " Budget" when budgetOnly.
                var wapBudget = _productionPlanService.GetWapBudgetViewModel(generateReport.ProductionPlanId.Value, agencyId, null, null, user);
                generateReport.AgencyId = agencyId;
                return _Print(wapBudget, generateReport, wapBudget.Filename.Replace('_', ' ') + (budgetOnly ? " Budget" : ""), "Landscape");
            }
            // Precedence is fullWorkPlan, then capAndGoals, then budget, both for the parts shown
            // and for the name. Orientation follows workPlanBudget alone, so fullWorkPlan together
            // with workPlanBudget prints the full plan in landscape.
            if (fullWorkPlan || workPlanCapAndGoals || workPlanBudget)
            {
                // A report id is required here, from the query or the cookie.
                if (reportSectionParams.ReportId == null) return NotFound();
                var workPlan = _workPlanService.GetFullWorkPlanViewModel(reportSectionParams.ReportId.Value, agencyId, userLoginGuid.Value);
                ViewData["WorkPlanParts"] = fullWorkPlan ? "full" : workPlanCapAndGoals ? "capAndGoals" : "budget";
                generateReport.AgencyId = agencyId;
                generateReport.ReportId = reportSectionParams.ReportId;
                string name = fullWorkPlan ? "Work Plan" : workPlanCapAndGoals ? "Work Plan CAP and Goals" : "Work Plan Budget";
                return _Print(workPlan, generateReport, $"{workPlan.AgencyName} {workPlan.ReportYear} {name}", workPlanBudget ? "Landscape" : "Portrait");
            }
            // Reached only when none of the three work-plan flags is set.
            if (workPlanEsaBudget)
            {
                if (reportSectionParams.ReportId == null) return NotFound();
                var esaBudget = _workPlanService.GetEsaBudgetViewModel(new GetEsaBudgetDTO { WorkPlanReportId = reportSectionParams.ReportId, AgencyId = agencyId }, userLoginGuid.Value);
                generateReport.AgencyId = agencyId;
                generateReport.ReportId = reportSectionParams.ReportId;
                return _Print(esaBudget, generateReport, $"{esaBudget.AgencyName} {esaBudget.ReportYear} Work Plan ESA Budget", "Landscape");
            }

            // For the report documents the agency comes from the query, else from a parsable
            // selectedAgencyId cookie. The agencyId worked out above is not used.
            if (reportSectionParams.AgencyId == null && int.TryParse(Request.Cookies["selectedAgencyId"], out var reportAgencyId))
                reportSectionParams.AgencyId = reportAgencyId;
            reportSectionParams.Printed = true;

            FullReportViewModel model;
            // A section or initiative outranks a part, and a part outranks the whole report. A
            // single section is wrapped in a one-part FullReportViewModel so the shared view can
            // render it. It goes into ReportSections whenever SectionId is set, even if
            // InitiativeId is also set; otherwise it goes into InitiativeReports.
            if (reportSectionParams.SectionId != null || reportSectionParams.InitiativeId != null)
            {
                // An initiative needs a report id; a section alone does not.
                if (reportSectionParams.InitiativeId != null && reportSectionParams.ReportId == null) return NotFound();
                var section = _reportSectionService.GetReportSectionViewModel(reportSectionParams, true, userLoginGuid.Value);
                var part = new ReportPartViewModel { ReportSections = [], InitiativeDetails = [], InitiativeReports = [] };
                (reportSectionParams.SectionId != null ? part.ReportSections : part.InitiativeReports).Add(section);
                model = new FullReportViewModel { Parts = [part], ReportName = section.ReportName, AgencyName = section.AgencyName, LoggedInUserName = section.LoggedInUserName, Filename = section.Filename };
            }
            else if (reportSectionParams.PartId != null)
            {
                var part = _reportSectionService.GetReportPartViewModel(reportSectionParams, userLoginGuid.Value);
                model = new FullReportViewModel { Parts = [part], ReportName = part.ReportName, AgencyName = part.AgencyName, LoggedInUserName = part.LoggedInUserName, Filename = part.Filename };
            }
            else if (reportSectionParams.ReportId != null)
                model = _reportSectionService.GetFullReportViewModel(reportSectionParams, userLoginGuid.Value);
            else
                return NotFound();
            // Stamped with server local time in month/day/year, 12-hour format, only if the
            // service left GeneratedOn null.
            model.GeneratedOn ??= DateTime.Now.ToString("MM/dd/yyyy h:mm tt");
            // The DTO takes the report and agency from the parameters, so both may have come from
            // cookies or still be null.
            generateReport.ReportId = reportSectionParams.ReportId;
            generateReport.AgencyId = reportSectionParams.AgencyId;
            // The other branches rely on the default generate=true. The report documents trigger
            // generation only when FullReportForOsDocuments or Email is set; otherwise the page is
            // only displayed.
            return _Print(model, generateReport, model.Filename, "Portrait", generateReport.FullReportForOsDocuments || generateReport.Email);
        }

        /// <summary>
        /// The document's page; when generate is set the page makes its PDF file under the given
        /// name and writes the name into the generatedReportFilename cookie.
        /// </summary>
        private ViewResult _Print(object model, GenerateReportDTO generateReport, string filename, string pageOrientation, bool generate = true)
        {
            // Mutates the caller's DTO; its Filename and PageOrientation are set even when
            // generation is suppressed.
            generateReport.Filename = filename;
            generateReport.PageOrientation = pageOrientation;
            ViewData["Filename"] = filename;
            // When generate is false, the DTO is withheld from the view altogether by storing
            // null.
            ViewData["GenerateReport"] = generate ? generateReport : null;
            // Every document kind shares this view; only the runtime type of the model differs.
            return View("~/Views/Auth/PrintReport.cshtml", model);
        }
    }
}

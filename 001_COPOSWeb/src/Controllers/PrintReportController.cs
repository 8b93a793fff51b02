using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.ReportSection;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    /// <summary>
    /// The printable report that the pages open at /Auth/PrintReport: the full report of the
    /// chosen report and agency, or one part, section or initiative of it, blank on request.
    /// The report and agency default to the ones selected in the cookies.
    /// </summary>
    public class PrintReportController(IReportSectionService reportSectionService) : Controller
    {
        private readonly IReportSectionService _reportSectionService = reportSectionService;

        [HttpGet("Auth/PrintReport")]
        public IActionResult PrintReport([FromQuery] ReportSectionParamsDTO reportSectionParams)
        {
            if (!Request.Cookies.TryGetValue("utoken", out var utoken) || !Guid.TryParse(utoken, out var userLoginGuid))
                return Unauthorized();
            if (Request.Query.ContainsKey("osReport") || Request.Query.ContainsKey("boardReport"))
                return PrintedStandardsReports.Print(this, userLoginGuid);
            if (reportSectionParams.ReportId == null && int.TryParse(Request.Cookies["selectedReportId"], out var reportId))
                reportSectionParams.ReportId = reportId;
            if (reportSectionParams.AgencyId == null && int.TryParse(Request.Cookies["selectedAgencyId"], out var agencyId))
                reportSectionParams.AgencyId = agencyId;
            reportSectionParams.Printed = true;

            FullReportViewModel model;
            if (reportSectionParams.SectionId != null || reportSectionParams.InitiativeId != null)
            {
                if (reportSectionParams.InitiativeId != null && reportSectionParams.ReportId == null) return NotFound();
                var section = _reportSectionService.GetReportSectionViewModel(reportSectionParams, true, userLoginGuid);
                var part = new ReportPartViewModel { ReportSections = [], InitiativeDetails = [], InitiativeReports = [] };
                (reportSectionParams.SectionId != null ? part.ReportSections : part.InitiativeReports).Add(section);
                model = new FullReportViewModel { Parts = [part], ReportName = section.ReportName, AgencyName = section.AgencyName, LoggedInUserName = section.LoggedInUserName, Filename = section.Filename };
            }
            else if (reportSectionParams.PartId != null)
            {
                var part = _reportSectionService.GetReportPartViewModel(reportSectionParams, userLoginGuid);
                model = new FullReportViewModel { Parts = [part], ReportName = part.ReportName, AgencyName = part.AgencyName, LoggedInUserName = part.LoggedInUserName, Filename = part.Filename };
            }
            else if (reportSectionParams.ReportId != null)
                model = _reportSectionService.GetFullReportViewModel(reportSectionParams, userLoginGuid);
            else
                return NotFound();
            model.GeneratedOn ??= DateTime.Now.ToString("MM/dd/yyyy h:mm tt");
            return View("~/Views/Auth/PrintReport.cshtml", model);
        }
    }
}

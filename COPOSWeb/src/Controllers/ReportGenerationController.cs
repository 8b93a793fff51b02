/*
 * A thin API over IReportGenerationService. Every action is behind CustomAuthenticationFilter and
 * passes the signed-in user's GUID along with the request's own values. PDF responses are streamed
 * from the FileStream the service returns.
 */
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    /// <summary>
    /// Report files: a printed page (/Auth/PrintReport) hands its HTML here and writes the returned
    /// filename into the generatedReportFilename cookie, from which downloadGeneratedReport() fetches
    /// the file; the download reports menu has files made from a page's address, downloaded or mailed.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class ReportGenerationController : CoposBaseController
    {
        private readonly IReportGenerationService _reportGenerationService;

        public ReportGenerationController(IReportGenerationService reportGenerationService, COPOSWebContext context) : base(context)
        {
            _reportGenerationService = reportGenerationService;
        }

        [HttpPost("GenerateReportFromHtml")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        [RequestFormLimits(ValueLengthLimit = int.MaxValue, MultipartBodyLengthLimit = int.MaxValue)]
        public IActionResult GenerateReportFromHtml([FromForm] string html, [FromForm] GenerateReportDTO generateReportDto)
        {
            return Ok(_reportGenerationService.GenerateReportFromHtml(html, generateReportDto, GetLoggedInUserGuid().Value));
        }

        [HttpGet("DownloadGeneratedReport")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult DownloadGeneratedReport(string filename)
        {
            var stream = _reportGenerationService.DownloadGeneratedReport(filename, GetLoggedInUserGuid().Value);
            // A null stream from the service becomes 404; any other result is sent as a PDF
            // download.
            if (stream == null) return NotFound();
            // The download name is the last segment of the stream's path; for example, a stream on
            // reports/abc123.pdf is offered as abc123.pdf. The FileStreamResult disposes the
            // stream after sending it.
            return File(stream, "application/pdf", Path.GetFileName(stream.Name));
        }

        [HttpGet("DownloadReportFromUrl")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult DownloadReportFromUrl(string url, string filename)
        {
            var stream = _reportGenerationService.DownloadReportFromUrl(url, filename, GetLoggedInUserGuid().Value);
            return File(stream, "application/pdf", Path.GetFileName(stream.Name));
        }

        [HttpPost("EmailReportFromUrl")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult EmailReportFromUrl([FromForm] string url, [FromForm] string filename)
        {
            _reportGenerationService.EmailReportFromUrl(url, filename, GetLoggedInUserGuid().Value);
            // Answers true once the service call returns; an exception from the call is not caught
            // here.
            return Ok(true);
        }
    }
}

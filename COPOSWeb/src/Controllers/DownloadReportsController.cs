/*
 * Returns the download reports view model for the work type chosen in the selectedWorkTypeId
 * cookie.
 */
using COPOSWeb.Repository;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.Service;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class DownloadReportsController : CoposBaseController
    {
        private readonly IDownloadReportsService _downloadReportsService;
        public DownloadReportsController(IDownloadReportsService downloadReportsService, COPOSWebContext context) : base(context)
        {
            _downloadReportsService = downloadReportsService;
        }

        [HttpGet("GetDownloadReportsViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetDownloadReportsViewModel(int? reportId, int? agencyId)
        {
            // Without a work type cookie the action returns 400 before calling the service.
            // reportId and agencyId may be null and are passed through unchanged.
            var workTypeId = GetSelectedWorkTypeId();
            if (workTypeId == null)
                return BadRequest();
            return Ok(_downloadReportsService.GetDownloadReportsViewModel(reportId, agencyId, workTypeId.Value, GetLoggedInUser()));
        }
    }
}

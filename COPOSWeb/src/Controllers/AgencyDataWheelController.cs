/*
 * Offers one POST endpoint that streams the spreadsheet the service builds for a report id and a
 * user login guid, both read from form fields.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class AgencyDataWheelController : ControllerBase
    {
        private readonly IAgencyDataWheelService _agencyDataWheelService;

        public AgencyDataWheelController(IAgencyDataWheelService agencyDataWheelService)
        {
            _agencyDataWheelService = agencyDataWheelService;
        }

        [HttpPost("DownloadAgencyDataWheelExcelFile")]
        public IActionResult DownloadExcelFile([FromForm] int reportId, [FromForm] Guid userLoginGuid)
        {
            FileStream downloadFile = _agencyDataWheelService.DownloadAgencyDataWheelExcelFile(reportId, userLoginGuid);
            // The response disposes the FileStream after writing it. Because the download name is
            // empty, no Content-Disposition header is added, so the client gets no suggested file
            // name.
            return File(downloadFile, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "");
        }
    }
}

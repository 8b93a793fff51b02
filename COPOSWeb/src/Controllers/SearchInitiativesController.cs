/*
 * Serves initiative search through three endpoints. A GET returns the initial view model. Two
 * POSTs take the same form-bound search criteria: one returns the results as JSON and the other
 * streams an Excel file.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class SearchInitiativesController(ISearchInitiativesService searchInitiativesService) : ControllerBase
    {
        private readonly ISearchInitiativesService _searchInitiativesService = searchInitiativesService;

        [HttpGet("GetSearchInitiativesViewModel")]
        public IActionResult GetSearchInitiativesViewModel(Guid userLoginGuid) => Ok(_searchInitiativesService.GetSearchInitiativesViewModel(userLoginGuid));

        [HttpPost("GetSearchInitiativesResults")]
        public IActionResult GetSearchInitiativesResults([FromForm] SearchInitiativesDTO searchInitiatives, [FromForm] Guid userLoginGuid) => Ok(_searchInitiativesService.GetSearchInitiativesResults(searchInitiatives, userLoginGuid));

        [HttpPost("DownloadExcelFile")]
        public IActionResult DownloadExcelFile([FromForm] SearchInitiativesDTO searchInitiatives, [FromForm] Guid userLoginGuid)
        {
            // The spreadsheet stream from the service is handed to File, which disposes it after
            // writing; no download name is given, so the response has no attachment file name.
            FileStream stream = _searchInitiativesService.DownloadExcelFile(searchInitiatives, userLoginGuid);
            return File(stream, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
        }
    }
}

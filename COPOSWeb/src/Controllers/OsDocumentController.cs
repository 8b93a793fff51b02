/*
 * Document endpoints under api/OsDocument, each behind CustomAuthenticationFilter and backed by
 * IOsDocumentService. Download looks up the stored name first, then fetches the content and picks
 * a MIME type from that name's extension. Upload buffers the file, sets its status from whether a
 * standard is given, and tags it with the selected work type. The other actions forward ids, names
 * or DTOs with the user's Guid, and delete makes two service calls in a fixed order.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.StaticFiles;

namespace COPOSWeb.Controllers
{
    /// <summary>
    /// Documents kept in ECS: the document management page and downloadOsDocument(documentId).
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class OsDocumentController : CoposBaseController
    {
        private readonly IOsDocumentService _osDocumentService;

        public OsDocumentController(IOsDocumentService osDocumentService, COPOSWebContext context) : base(context)
        {
            _osDocumentService = osDocumentService;
        }

        [HttpGet("DownloadOsDocument")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public async Task<IActionResult> DownloadOsDocument(int documentId)
        {
            // The name lookup doubles as the existence check: a null name gives 404, and the
            // content is then never requested.
            Guid userLoginGuid = GetLoggedInUserGuid().Value;
            string filename = _osDocumentService.GetDocumentName(documentId, userLoginGuid);
            if (filename == null) return NotFound();

            // The returned stream is handed to File, and ASP.NET Core disposes it after writing
            // the response.
            var stream = await _osDocumentService.DownloadOsDocumentAsync(documentId, userLoginGuid);
            // The content type comes from the extension; for example, report.pdf gives
            // application/pdf. An unknown or missing extension falls back to
            // application/octet-stream, a generic binary download.
            if (!new FileExtensionContentTypeProvider().TryGetContentType(filename, out string? contentType))
                contentType = "application/octet-stream";
            // Passing filename sets the attachment name in Content-Disposition, which the browser
            // uses when saving.
            return File(stream, contentType, filename);
        }

        [HttpPost("GetManageDocumentsViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetManageDocumentsViewModel([FromBody] GetDocumentsDTO getDocuments)
        {
            return Ok(_osDocumentService.GetManageDocumentsViewModel(getDocuments, GetLoggedInUserGuid().Value));
        }

        [HttpGet("GetSharedDocuments")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetSharedDocuments()
        {
            return Ok(_osDocumentService.GetSharedDocuments(GetLoggedInUserGuid().Value));
        }

        /// <summary>
        /// standardId, communityActionPlanReportId and discretionaryRequestId are non-nullable, so
        /// each binds as 0 when the form omits it.
        /// </summary>
        [HttpPost("UploadOsDocument")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public async Task<IActionResult> UploadOsDocument(IFormFile file, [FromForm] string? newFilename, [FromForm] bool isBoardMeetingMinutes, [FromForm] int? documentTypeId,
            [FromForm] int standardId, [FromForm] int communityActionPlanReportId, [FromForm] int discretionaryRequestId, [FromForm] int? workPlanReportId)
        {
            // With no work type selected, the request ends with 400 before the file is read.
            int? workTypeId = GetSelectedWorkTypeId();
            if (!workTypeId.HasValue) return BadRequest();

            using var ms = new MemoryStream();
            await file.CopyToAsync(ms);
            // Status depends on the standard alone: standardId 7 gives Assigned, while 0 or a
            // negative value gives PendingAssignment, whatever other ids are sent.
            int status = (int)(standardId > 0 ? OsDocumentStatus.Assigned : OsDocumentStatus.PendingAssignment);
            var response = await _osDocumentService.UploadOsDocument(isBoardMeetingMinutes, documentTypeId, status, file.FileName, newFilename, standardId,
                communityActionPlanReportId, discretionaryRequestId, workPlanReportId, workTypeId.Value, ms.ToArray(), GetLoggedInUser());
            return Ok(response);
        }

        [HttpPost("SaveDocument")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveDocument([FromBody] SaveDocumentDTO saveDocument)
        {
            _osDocumentService.SaveDocument(saveDocument, GetLoggedInUserGuid().Value);
            return Ok();
        }

        [HttpPost("UpdateDocumentName")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult UpdateDocumentName([FromForm] int documentId, [FromForm] string name)
        {
            // The service returns the stored name, or null when it finds nothing, which becomes
            // 404; otherwise the name is returned in the body.
            string filename = _osDocumentService.UpdateDocumentName(documentId, name, GetLoggedInUserGuid().Value);
            return filename == null ? NotFound() : Ok(filename);
        }

        [HttpPost("EmailOsDocument")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult EmailOsDocument([FromForm] int documentId)
        {
            return Ok(_osDocumentService.EmailOsDocument(documentId, GetLoggedInUserGuid().Value));
        }

        /// <summary>
        /// Removes the document from ECS and then its row, so neither is left behind.
        /// </summary>
        [HttpPost("DeleteDocument")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public async Task<IActionResult> DeleteDocument([FromForm] int documentId)
        {
            var user = GetLoggedInUser();
            // The database delete runs only after this awaited call completes; if it throws, the
            // row is kept.
            await _osDocumentService.DeleteDocumentFromEcs(documentId, user);
            _osDocumentService.DeleteDocumentFromDatabase(documentId, user);
            return Ok();
        }
    }
}

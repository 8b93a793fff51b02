/*
 * Serves news-and-notes items under api/NewsAndNotes through INewsAndNotesService. Every action
 * runs CustomAuthenticationFilter. All actions but GetActiveNewsAndNotes then require a system
 * administrator. GetActiveNewsAndNotes needs only a selected work type and returns the items for
 * it. Attachments are handled apart from the item itself: uploads and removals name the item by
 * newsAndNotesId, and the removal also names the attachment by its own id.
 */
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class NewsAndNotesController : CoposBaseController
    {
        private readonly INewsAndNotesService _newsAndNotesService;

        public NewsAndNotesController(COPOSWebContext context, INewsAndNotesService newsAndNotesService) : base(context)
        {
            _newsAndNotesService = newsAndNotesService;
        }

        [HttpGet("GetNewsAndNotesManagementViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetNewsAndNotesManagementViewModel(bool disposed)
        {
          
            var user = GetLoggedInUser();
            if (!user.IsUserType(Enums.UserTypeEnum.SystemAdministrator)) return Unauthorized();

            var newsAndNotesManagementViewModel = _newsAndNotesService.GetNewsAndNotesManagementViewModel(disposed);
            return Ok(newsAndNotesManagementViewModel);
        }

        [HttpPost("SaveNewsAndNotes")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveNewsAndNotes([FromForm] NewsAndNotesDTO newsAndNotesDTO)
        {
            var user = GetLoggedInUser();
            if (!user.IsUserType(Enums.UserTypeEnum.SystemAdministrator)) return Unauthorized();

            var newsAndNotesViewModel = _newsAndNotesService.SaveNewsAndNotes(newsAndNotesDTO, user);
            return Ok(newsAndNotesViewModel);
        }

        /// <summary>
        /// The posted disposed flag is forwarded as is, so this one endpoint both sets and clears
        /// disposal, and the acting user goes with it.
        /// </summary>
        [HttpPost("SetNewsAndNotesDisposed")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SetNewsAndNotesDisposed([FromForm] int newsAndNotesId, [FromForm] bool disposed)
        {
            var user = GetLoggedInUser();
            if (!user.IsUserType(Enums.UserTypeEnum.SystemAdministrator)) return Unauthorized();

            _newsAndNotesService.SetNewsAndNotesDisposed(newsAndNotesId, disposed, user);
            return Ok();
        }

        [HttpGet("GetActiveNewsAndNotes")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetActiveNewsAndNotes()
        {
            int? workTypeId = GetSelectedWorkTypeId();
            // Unlike the help endpoints, a missing work type here gives 404 rather than 400.
            if (!workTypeId.HasValue) return NotFound(); //User does not have permission for work type

            var newsAndNotes = _newsAndNotesService.GetActiveNewsAndNotes(workTypeId.Value);
            return Ok(newsAndNotes);
        }

        [HttpPost("UploadFileForNewsAndNotes")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult UploadFileForNewsAndNotes([FromForm] IFormFile file, [FromForm] int newsAndNotesId, [FromForm] string attachmentName)
        {
            var user = GetLoggedInUser();
            if (!user.IsUserType(Enums.UserTypeEnum.SystemAdministrator)) return Unauthorized();

            // The file is checked only after the role check, so a non-administrator gets 401 even
            // when no file is sent. A null or zero-length file gives 400.
            if (file == null || file.Length == 0) return BadRequest("No file uploaded");

            byte[] uploadFile = null;
            // The file is buffered fully in memory and passed as bytes, together with the client's
            // file name and the separately posted attachmentName.
            using (var ms = new MemoryStream())
            {
                file.CopyTo(ms);
                uploadFile = ms.ToArray();
            }

            var result = _newsAndNotesService.UploadNewsAndNotesAttachment(newsAndNotesId, uploadFile, file.FileName, attachmentName, user);
            return Ok(result);
        }

        [HttpPost("RemoveNewsAndNotesAttachment")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult RemoveNewsAndNotesAttachment([FromForm] int newsAndNotesId, [FromForm] int newsAndNotesAttachmentId)
        {
            var user = GetLoggedInUser();
            if (!user.IsUserType(Enums.UserTypeEnum.SystemAdministrator)) return Unauthorized();

            // Both the item id and the attachment id go to the service, and its result is returned
            // to the client.
            var result = _newsAndNotesService.RemoveNewsAndNotesAttachment(newsAndNotesId, newsAndNotesAttachmentId, user);
            return Ok(result);
        }
    }
}

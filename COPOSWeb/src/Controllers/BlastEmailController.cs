/*
 * Lets system administrators load the blast email page model, upload attachments and send a blast
 * email under api/BlastEmail. Each action first loads the logged-in user, answers 401 to anyone
 * who is not a system administrator, and then passes that user to IBlastEmailService with the
 * request data.
 */
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    [ServiceFilter(typeof(CustomAuthenticationFilter))]
    public class BlastEmailController : CoposBaseController
    {
        private readonly IBlastEmailService _blastEmailService;

        public BlastEmailController(COPOSWebContext context, IBlastEmailService blastEmailService) : base(context)
        {
            _blastEmailService = blastEmailService;
        }

        [HttpGet("GetBlastEmailViewModel")]
        public IActionResult GetBlastEmailViewModel()
        {
            var user = GetLoggedInUser();
            if (!user.IsUserType(Enums.UserTypeEnum.SystemAdministrator)) return Unauthorized();
            return Ok(_blastEmailService.GetBlastEmailViewModel(user));
        }

        [HttpPost("UploadAttachments")]
        public IActionResult UploadAttachments([FromForm] List<IFormFile> files)
        {
            var user = GetLoggedInUser();
            if (!user.IsUserType(Enums.UserTypeEnum.SystemAdministrator)) return Unauthorized();
            // A missing or empty file list gets a 400 with a message. This check runs after the
            // role check, so a non-administrator gets 401 even with no files.
            if (files == null || files.Count == 0) return BadRequest("No file uploaded");

            // Contents and names travel as two parallel lists built in the same order, so entry i
            // of each describes the same file.
            var fileBytesList = new List<byte[]>();
            foreach (var file in files)
            {
                using var ms = new MemoryStream();
                file.CopyTo(ms);
                fileBytesList.Add(ms.ToArray());
            }
            return Ok(_blastEmailService.UploadAttachments(fileBytesList, files.Select(f => f.FileName).ToList(), user));
        }

        /// <summary>
        /// Unlike the upload, the email arrives as a JSON body rather than form fields.
        /// </summary>
        [HttpPost("SendBlastEmail")]
        public IActionResult SendBlastEmail([FromBody] BlastEmailDTO blastEmail)
        {
            var user = GetLoggedInUser();
            if (!user.IsUserType(Enums.UserTypeEnum.SystemAdministrator)) return Unauthorized();
            _blastEmailService.SendBlastEmail(blastEmail, user);
            return Ok();
        }
    }
}

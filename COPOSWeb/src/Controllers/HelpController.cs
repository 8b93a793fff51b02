/*
 * Serves the help-link reading and administration endpoints under api/Help and hands each request
 * to the injected IHelpLinks service. Every action runs CustomAuthenticationFilter first. The
 * view-model, list and link-type save actions also need a selected work type from the base
 * controller. Every action except GetHelpLinks requires the logged-in user to be a system
 * administrator. Where both checks apply, the work type is checked first, so a missing work type
 * gives 400 before the role check can give 401. SaveHelpLink alone reads the raw multipart form,
 * pairing a JSON help-link description with an optional uploaded file.
 */
using COPOSWeb.Enums;
using COPOSWeb.Models;
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class HelpController : CoposBaseController
    {
        private readonly IHelpLinks _service;//builtin dependency injection
        private readonly IConfiguration _config; //builtin dependency injection
        public HelpController(IHelpLinks service, IConfiguration config, COPOSWebContext context) : base(context)
        {
            _service = service;
            _config = config;
        }

        [HttpGet("GetHelpManagementViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetHelpManagementViewModel()
        {
            int? workTypeId = GetSelectedWorkTypeId();
            if (!workTypeId.HasValue) return BadRequest();

            var user = GetLoggedInUser();
            if (!user.IsUserType(UserTypeEnum.SystemAdministrator)) return Unauthorized();

            var helpManagementViewModel = _service.GetHelpManagementViewModel(workTypeId.Value);
            return Ok(helpManagementViewModel);
        }

        /// <summary>
        /// This action has no role check, so any user who passes the authentication filter gets the
        /// list for their selected work type.
        /// </summary>
        [HttpGet("GetHelpLinks")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetHelpLinks()
        {
            int? workTypeId = GetSelectedWorkTypeId();
            if (!workTypeId.HasValue) return BadRequest();

            var helpLinks = _service.GetHelpLinkList(workTypeId.Value);
            return Ok(helpLinks);
        }
          
        /// <summary>
        /// The record is found by moveRecord.Id alone, with moveRecord.Up passed on as the
        /// direction. No selected work type is read here, unlike the save and read actions.
        /// </summary>
        [HttpPost("MoveHelpLinkType")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult MoveHelpLinkType([FromBody]MoveRecordDTO moveRecord)
        {
            var user = GetLoggedInUser();
            if (!user.IsUserType(UserTypeEnum.SystemAdministrator)) return Unauthorized();

            _service.MoveHelpLinkType(moveRecord.Id, moveRecord.Up);
            return Ok();
        }

        [HttpPost("MoveHelpLink")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult MoveHelpLink([FromBody] MoveRecordDTO moveRecord)
        {
            var user = GetLoggedInUser();
            if (!user.IsUserType(UserTypeEnum.SystemAdministrator)) return Unauthorized();

            _service.MoveHelpLink(moveRecord.Id, moveRecord.Up);
            return Ok();
        }

        [HttpPost("SaveHelpLinkType")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveHelpLinkType([FromBody] HelpLinkTypeDTO helpLinktype)
        {
            // The selected work type is handed to the service together with the DTO.
            int? workTypeId = GetSelectedWorkTypeId();
            if (!workTypeId.HasValue) return BadRequest();

            var user = GetLoggedInUser();
            if (!user.IsUserType(UserTypeEnum.SystemAdministrator)) return Unauthorized();

            _service.SaveHelpLinkType(helpLinktype, workTypeId.Value);
            return Ok();
        }

        [HttpPost("SaveHelpLink")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveHelpLink()
        {
            //Ideal way would be the [FromForm] approach but that seems to give problems with .net core 2.1?
            //Causes request to always be 0 length, never hits the endpoint
            var user = GetLoggedInUser();
            if (!user.IsUserType(UserTypeEnum.SystemAdministrator)) return Unauthorized();

            // The form field helpLink carries the link as a JSON string, which Newtonsoft.Json
            // deserializes into CoposHelpLinkDTO.
            var stringHelpLink = Request.Form["helpLink"];
            var helpLink = JsonConvert.DeserializeObject<CoposHelpLinkDTO>(stringHelpLink);

            byte[] uploadFile = null;
            var fileName = "";
            // A file is read only when the nullable Upload flag is true and the request has at
            // least one file. A null Upload counts as false. Otherwise the service receives a null
            // uploadFile and an empty fileName.
            if ((helpLink.Upload ?? false) && Request.Form.Files.Any())
            {
                // Only the first file is used, and any further files in the form are ignored.
                var file = Request.Form.Files[0];
                fileName = file.FileName;

                // The whole upload is buffered in memory so the service receives a byte array
                // rather than a stream.
                using (var ms = new MemoryStream())
                {
                    file.CopyTo(ms);
                    uploadFile = ms.ToArray();
                }
            }

            // The logged-in user is passed along, and the service's result becomes the response
            // body.
            var saveResult = _service.SaveHelpLink(helpLink, uploadFile, fileName , user);
            return Ok(saveResult);
        }

        /// <summary>
        /// The id is bound from the raw JSON body, so the client posts a bare number such as 5
        /// rather than an object.
        /// </summary>
        [HttpPost("DeleteHelpLinkType")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult DeleteHelpLinkType([FromBody] int helpLinkTypeId)
        {
            var user = GetLoggedInUser();
            if (!user.IsUserType(UserTypeEnum.SystemAdministrator)) return Unauthorized();

            _service.DeleteHelpLinkType(helpLinkTypeId);
            return Ok();
        }

        [HttpPost("DeleteHelpLink")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult DeleteHelpLink([FromBody] int helpLinkId)
        {
            var user = GetLoggedInUser();
            if (!user.IsUserType(UserTypeEnum.SystemAdministrator)) return Unauthorized();

            _service.DeleteHelpLink(helpLinkId);
            return Ok();
        }
    }
}

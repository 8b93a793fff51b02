/*
 * Handles questions and comments: building the form view model, sending a submission and, for
 * system administrators, reading the submission log. All three go through the IFeedBack service
 * using the cookie-identified user.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class FeedBackController : CoposBaseController
    {
        private readonly IFeedBack _service;

        public FeedBackController(IFeedBack service, COPOSWebContext context) : base(context)
        {
            _service = service;
        }

        [HttpGet("GetQuestionsCommentsViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetQuestionsCommentsViewModel()
        {
            // Both the view model and the send action need a work type from the selectedWorkTypeId
            // cookie and answer 400 when it is absent.
            var workTypeId = GetSelectedWorkTypeId();
            if (workTypeId == null)
                return BadRequest();
            var vm = _service.GetFeedbackViewModel(GetLoggedInUser(), workTypeId.Value);

            return Ok(vm);
        }

        /// <summary>
        /// The route is SendQuestionsComments while the method is SendFeedBack. Because of
        /// FromBody, clients must post a JSON body here instead of form fields.
        /// </summary>
        [HttpPost("SendQuestionsComments")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SendFeedBack([FromBody] FeedBackDTO feedBackDTO)
        {
            var workTypeId = GetSelectedWorkTypeId();
            if (workTypeId == null)
                return BadRequest();

            return Ok(_service.SendFeedBack(feedBackDTO, GetLoggedInUser(), workTypeId.Value));
        }

        [HttpPost("GetQuestionsCommentsLogViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetQuestionsCommentsLogViewModel([FromBody] GetQuestionsCommentsLogDTO getQuestionsCommentsLog)
        {
            var loggedInUser = GetLoggedInUser();
            // Only system administrators may read the log; any other user type gets 401 before the
            // service is called.
            if (!loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator))
                return Unauthorized();

            return Ok(_service.GetQuestionsCommentsLogViewModel(getQuestionsCommentsLog, loggedInUser));
        }
    }
}

/*
 * Board and key staff endpoints under api/BoardManagement, each behind CustomAuthenticationFilter.
 * The listing and the approval pass the logged-in user resolved by the base controller. Member
 * details, saving, disposing and restoring instead pass a userLoginGuid bound from the request.
 * Every action except the two view-model reads returns an empty 200 once the service call returns.
 */
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class BoardManagementController : CoposBaseController
    {
        private readonly IBoardManagementService _boardManagementService;

        public BoardManagementController(IBoardManagementService boardManagementService, COPOSWebContext context) : base(context)
        {
            _boardManagementService = boardManagementService;
        }

        /// <summary>
        /// reportId is a non-nullable int, so if the query omits it, it binds as 0 and the service
        /// receives 0.
        /// </summary>
        [HttpGet("GetBoardManagementViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetBoardManagementViewModel(int? agencyId, int reportId)
        {
            return Ok(_boardManagementService.GetBoardManagementViewModel(agencyId, reportId, GetLoggedInUser()));
        }

        [HttpGet("GetBoardMemberDetailsViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetBoardMemberDetailsViewModel(int boardMemberId, int? agencyId, Guid userLoginGuid)
        {
            return Ok(_boardManagementService.GetBoardMemberDetailsViewModel(boardMemberId, agencyId, userLoginGuid));
        }

        [HttpPost("SaveBoardMember")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveBoardMember([FromForm] BoardMemberDTO boardMemberDTO, [FromForm] Guid userLoginGuid)
        {
            _boardManagementService.SaveBoardMember(boardMemberDTO, userLoginGuid);
            return Ok();
        }

        [HttpPost("DisposeBoardMember")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult DisposeBoardMember([FromForm] int boardMemberId, [FromForm] Guid userLoginGuid)
        {
            _boardManagementService.DisposeBoardMember(boardMemberId, userLoginGuid);
            return Ok();
        }

        /// <summary>
        /// Restoring takes a sectorId along with the member id, and both go to the service
        /// unchanged.
        /// </summary>
        [HttpPost("RestoreBoardMember")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult RestoreBoardMember([FromForm] int boardMemberId, [FromForm] int sectorId, [FromForm] Guid userLoginGuid)
        {
            _boardManagementService.RestoreBoardMember(boardMemberId, sectorId, userLoginGuid);
            return Ok();
        }

        /// <summary>
        /// The initials are passed exactly as posted, together with the report, the optional agency
        /// and the logged-in user.
        /// </summary>
        [HttpPost("ApproveBoardAndKeyStaff")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult ApproveBoardAndKeyStaff([FromForm] int? agencyId, [FromForm] int reportId, [FromForm] string initials)
        {
            _boardManagementService.ApproveBoardAndKeyStaff(agencyId, reportId, initials, GetLoggedInUser());
            return Ok();
        }
    }
}

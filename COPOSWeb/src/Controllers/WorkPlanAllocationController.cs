/*
 * Every write goes through _Answer, which runs the service call and returns, as 200, the
 * allocation management view model that the call produces. Actions identify the caller by the
 * signed-in user's GUID, except SaveWapContractNumber, which passes the full user object.
 */
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.WorkPlanAllocation;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    /// <summary>
    /// A change the service refuses (an amount that doesn't add up) answers 400 with its message.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class WorkPlanAllocationController(IWorkPlanAllocationService workPlanAllocationService, COPOSWebContext context) : CoposBaseController(context)
    {
        private readonly IWorkPlanAllocationService _workPlanAllocationService = workPlanAllocationService;

        /// <summary>
        /// The lambda defers the service call, including the GetLoggedInUserGuid call inside it,
        /// into the try block. ArgumentException and its subclasses, such as ArgumentNullException
        /// and ArgumentOutOfRangeException, become 400. Any other exception propagates past this
        /// method.
        /// </summary>
        private IActionResult _Answer(Func<WorkPlanAllocationManagementViewModel> change)
        {
            try
            {
                return Ok(change());
            }
            catch (ArgumentException e)
            {
                return BadRequest(e.Message);
            }
        }

        [HttpGet("GetWorkPlanAllocationManagementViewModel"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetWorkPlanAllocationManagementViewModel(int reportId) =>
            Ok(_workPlanAllocationService.GetWorkPlanAllocationManagementViewModel(reportId, GetLoggedInUserGuid().Value));

        [HttpPost("UpdateWorkPlanAllocation"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult UpdateWorkPlanAllocation([FromBody] UpdateWorkPlanAllocationDTO updateWorkPlanAllocation) =>
            _Answer(() => _workPlanAllocationService.UpdateWorkPlanAllocation(updateWorkPlanAllocation, GetLoggedInUserGuid().Value));

        [HttpPost("DeleteWorkPlanAllocation"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult DeleteWorkPlanAllocation([FromForm] int workPlanAllocationId) =>
            _Answer(() => _workPlanAllocationService.DeleteWorkPlanAllocation(workPlanAllocationId, GetLoggedInUserGuid().Value));

        [HttpPost("UpdateWorkPlanAllocationAgencyAmount"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult UpdateWorkPlanAllocationAgencyAmount([FromBody] UpdateWorkPlanAllocationAgencyAmountDTO updateWorkPlanAllocationAgencyAmount) =>
            _Answer(() => _workPlanAllocationService.UpdateWorkPlanAllocationAgencyAmount(updateWorkPlanAllocationAgencyAmount, GetLoggedInUserGuid().Value));

        [HttpPost("SubmitWorkPlanToAgencies"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SubmitWorkPlanToAgencies([FromBody] SubmitWorkPlanToAgenciesDTO submitWorkPlanToAgencies) =>
            _Answer(() => _workPlanAllocationService.SubmitWorkPlanToAgencies(submitWorkPlanToAgencies, GetLoggedInUserGuid().Value));

        [HttpPost("SaveProductionPlanContractInfo"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveProductionPlanContractInfo([FromBody] SaveProductionPlanContractInfoDTO saveProductionPlanContractInfo) =>
            _Answer(() => _workPlanAllocationService.SaveProductionPlanContractInfo(saveProductionPlanContractInfo, GetLoggedInUserGuid().Value));

        [HttpPost("SaveWapContractNumber"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveWapContractNumber([FromBody] SaveWapContractNumberDTO saveWapContractNumber) =>
            _Answer(() => _workPlanAllocationService.SaveWapContractNumber(saveWapContractNumber, GetLoggedInUser()));
    }
}

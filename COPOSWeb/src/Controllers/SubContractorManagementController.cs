/*
 * Manages subcontractors for the logged-in user, covering listing, disposing, restoring and
 * saving, and every action sits behind the authentication service filter. Listing and saving also
 * need the work type selected through the base controller. The user resolved by the base
 * controller is passed to the service on every call.
 */
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class SubContractorManagementController(ISubContractorManagementService subContractorManagementService, COPOSWebContext context) : CoposBaseController(context)
    {
        private readonly ISubContractorManagementService _subContractorManagementService = subContractorManagementService;
        
        [HttpGet("GetSubContractorManagementViewModel"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetSubContractorManagementViewModel(int? agencyId) => GetSelectedWorkTypeId() is int workTypeId ? Ok(_subContractorManagementService.GetSubContractorManagementViewModel(agencyId, workTypeId, GetLoggedInUser())) : BadRequest();
        
        [HttpPost("DisposeSubContractor"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult DisposeSubContractor([FromForm] int subContractorId)
        {
            _subContractorManagementService.DisposeSubContractor(subContractorId, GetLoggedInUser());
            return Ok();
        }
        
        [HttpPost("RestoreSubContractor"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult RestoreSubContractor([FromForm] int subContractorId)
        {
            _subContractorManagementService.RestoreSubContractor(subContractorId, GetLoggedInUser());
            return Ok();
        }
        
        [HttpPost("SaveSubContractor"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveSubContractor([FromBody] SubContractorDTO subContractor)
        {
            // A work type is required for saving, so without one the posted body is ignored and
            // 400 is returned.
            if (GetSelectedWorkTypeId() is not int workTypeId)
            {
                return BadRequest();
            }

            _subContractorManagementService.SaveSubContractor(subContractor, workTypeId, GetLoggedInUser());
            return Ok();
        }
    }
}

/*
 * Provides read-only endpoints for standard compliance statuses: all of them, those of one agency,
 * or one agency's status for one standard, each mapped to a service overload.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class StandardComplianceStatusesController(IStandardComplianceStatusService standardComplianceStatus) : ControllerBase
    {
        private readonly IStandardComplianceStatusService _standardComplianceStatus = standardComplianceStatus;

        /// <summary>
        /// These actions return DTOs directly instead of IActionResult, so the framework serializes
        /// them with a 200, and a null result goes out as 204 No Content.
        /// </summary>
        [HttpGet("GetAllStandardComplianceStatuses")]
        public List<StandardComplianceStatusDTO> GetAllStandardComplianceStatuses() => _standardComplianceStatus.GetStandardComplianceStatuses();
        
        [HttpGet("GetAgencyStandardComplianceStatuses/{agencyId}")]
        public List<StandardComplianceStatusDTO> GetAgencyStandardComplianceStatuses(int agencyId) => _standardComplianceStatus.GetStandardComplianceStatuses(agencyId);
        
        [HttpGet("GetAgencyStandardComplianceStatuses/{agencyId}/{standardId}")]
        public StandardComplianceStatusDTO GetAgencyStandardComplianceStatuses(int agencyId, int standardId) => _standardComplianceStatus.GetStandardComplianceStatus(agencyId, standardId);
    }
}

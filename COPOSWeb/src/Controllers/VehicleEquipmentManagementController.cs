/*
 * Routes vehicle and equipment saves, disposal requests, disposal processing and restores to
 * IVehicleEquipmentManagementService, each behind CustomAuthenticationFilter. The view model and
 * the two save actions need a work type selected through the base controller and answer 400
 * without one. The disposal and restore actions don't consult the work type. Every call carries
 * the signed-in user.
 */
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class VehicleEquipmentManagementController(IVehicleEquipmentManagementService vehicleEquipmentManagementService, COPOSWebContext context) : CoposBaseController(context)
    {
        private readonly IVehicleEquipmentManagementService _vehicleEquipmentManagementService = vehicleEquipmentManagementService;

        /// <summary>
        /// This action binds from form fields rather than a JSON body, and it is a POST even though
        /// it returns a view model.
        /// </summary>
        [HttpPost("GetVehicleEquipmentManagementViewModel"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetVehicleEquipmentManagementViewModel([FromForm] GetVehicleEquipmentManagementDTO getVehicleEquipmentManagement)
        {
            // Checked first, so a request with no selected work type gets 400 before the user is
            // loaded.
            if (GetSelectedWorkTypeId() is not int workTypeId) return BadRequest();
            var user = GetLoggedInUser();
            // The five context fields are overwritten on the server, so any values posted for them
            // in the form are replaced.
            getVehicleEquipmentManagement.LoggedInUser = user;
            getVehicleEquipmentManagement.WorkTypeId = workTypeId;
            getVehicleEquipmentManagement.AgencyId = GetSelectedAgencyIdOrLoggedInUserAgencyId(user);
            getVehicleEquipmentManagement.IsMasquerading = IsMasquerading(user);
            // If no report is selected, the report id is 0.
            getVehicleEquipmentManagement.ReportId = GetSelectedReportId() ?? 0;
            return Ok(_vehicleEquipmentManagementService.GetVehicleEquipmentManagementViewModel(getVehicleEquipmentManagement));
        }

        [HttpPost("SaveEquipment"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveEquipment([FromBody] EquipmentDTO equipment) => GetSelectedWorkTypeId() is int workTypeId ? Ok(_vehicleEquipmentManagementService.SaveEquipment(equipment, GetLoggedInUser(), workTypeId)) : BadRequest();

        [HttpPost("RequestEquipmentDisposal"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult RequestEquipmentDisposal([FromBody] EquipmentDTO disposeEquipment) => Ok(_vehicleEquipmentManagementService.RequestEquipmentDisposal(disposeEquipment, GetLoggedInUser()));

        [HttpPost("ProcessEquipmentDisposal"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult ProcessEquipmentDisposal([FromBody] ProcessEquipmentDisposalDTO processEquipmentDisposal) => Ok(_vehicleEquipmentManagementService.ProcessEquipmentDisposal(processEquipmentDisposal, GetLoggedInUser()));

        [HttpPost("RestoreEquipment"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult RestoreEquipment([FromBody] RestoreEquipmentDTO restoreEquipment) => Ok(_vehicleEquipmentManagementService.RestoreEquipment(restoreEquipment.EquipmentId, GetLoggedInUser()));

        [HttpPost("SaveVehicle"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveVehicle([FromBody] VehicleDTO vehicle) => GetSelectedWorkTypeId() is int workTypeId ? Ok(_vehicleEquipmentManagementService.SaveVehicle(vehicle, GetLoggedInUser(), workTypeId)) : BadRequest();

        [HttpPost("RequestVehicleDisposal"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult RequestVehicleDisposal([FromBody] VehicleDTO vehicle) => Ok(_vehicleEquipmentManagementService.RequestVehicleDisposal(vehicle, GetLoggedInUser()));

        [HttpPost("ProcessVehicleDisposal"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult ProcessVehicleDisposal([FromBody] ProcessVehicleDisposalDTO processVehicleDisposal) => Ok(_vehicleEquipmentManagementService.ProcessVehicleDisposal(processVehicleDisposal, GetLoggedInUser()));

        [HttpPost("RestoreVehicle"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult RestoreVehicle([FromBody] RestoreVehicleDTO restoreVehicle) => Ok(_vehicleEquipmentManagementService.RestoreVehicle(restoreVehicle.VehicleId, GetLoggedInUser()));
    }
}

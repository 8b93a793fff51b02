/*
 * Manages vehicles and equipment. Each can be saved under a work type id, requested for disposal,
 * then processed for disposal or restored. Every member except the view builder takes the acting
 * User and returns a bool.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.VehicleEquipmentManagement;

namespace COPOSWeb.Repository.Interface;

public interface IVehicleEquipmentManagementService
{
    public VehicleEquipmentManagementViewModel GetVehicleEquipmentManagementViewModel(GetVehicleEquipmentManagementDTO getVehicleEquipmentManagement);
    public bool SaveEquipment(EquipmentDTO equipment, User user, int workTypeId);
    /// <summary>
    /// Disposal is two steps: this request and then ProcessEquipmentDisposal with its own DTO, and
    /// vehicles follow the same pattern.
    /// </summary>
    public bool RequestEquipmentDisposal(EquipmentDTO disposeEquipment, User user);
    public bool ProcessEquipmentDisposal(ProcessEquipmentDisposalDTO processEquipmentDisposal, User user);
    public bool RestoreEquipment(int equipmentId, User user);
    public bool SaveVehicle(VehicleDTO vehicle, User user, int workTypeId);
    public bool RequestVehicleDisposal(VehicleDTO vehicle, User user);
    public bool ProcessVehicleDisposal(ProcessVehicleDisposalDTO processVehicleDisposal, User user);
    public bool RestoreVehicle(int vehicleId, User user);
}

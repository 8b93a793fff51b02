/*
 * Feeds vehicle and equipment management. Vehicles and equipment each come in three lists
 * (current, pending disposal, disposed), and a combined pending-disposal list uses one row type
 * for both kinds. Lookup lists cover funding sources, conditions, vehicle types and disposal
 * reasons, along with viewer flags and default sort columns.
 */
using System;
using System.Collections.Generic;
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel.VehicleEquipmentManagement
{
    public class VehicleEquipmentManagementViewModel
    {
        public List<VehicleDTO> Vehicles { get; set; }
        public List<VehicleDTO> PendingDisposalVehicles { get; set; }
        public List<VehicleDTO> DisposedVehicles { get; set; }

        public List<EquipmentDTO> Equipment { get; set; }
        public List<EquipmentDTO> PendingDisposalEquipment { get; set; }
        public List<EquipmentDTO> DisposedEquipment { get; set; }

        public List<PendingDisposalVehicleEquipmentModel> PendingDisposalRecords { get; set; }

        public List<FundingSourceDTO> FundingSources { get; set; }

        public List<VehicleEquipmentConditionDTO> Conditions { get; set; }
        public List<VehicleTypeDTO> VehicleTypes { get; set; }
        public List<EquipmentDisposalReasonDTO> EquipmentDisposalReasons { get; set; }
        public List<VehicleDisposalReasonDTO> VehicleDisposalReasons { get; set; }

        public bool AllAgencies { get; set; }
        public string WorkTypeName { get; set; }
        public bool IsMasquerading { get; set; }
        public bool IsSystemAdmin { get; set; }
        /// <summary>
        /// Each table gets its own default sort column, given as a column name string.
        /// </summary>
        public string DefaultEquipmentSortColumn { get; set; }
        public string DefaultVehicleSortColumn { get; set; }
    }

    public class PendingDisposalVehicleEquipmentModel
    {
        /// <summary>
        /// Both ids are nullable, so one row type can describe either a vehicle or a piece of
        /// equipment.
        /// </summary>
        public int? VehicleId { get; set; }
        public int? EquipmentId { get; set; }
        public string AgencyShortName { get; set; }
        public string AgencyName { get; set; }
        public DateTime? DisposalDate { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }
        public string DisposalReason { get; set; }
    }
}

/*
 * Vehicle records for an agency and a work type, covering purchase or lease details, condition,
 * type, cost, disposal data and a list of funding-source links. VehicleFundingSource joins a
 * vehicle to a funding source and carries an IsCurrent flag, so one vehicle can hold several links
 * and mark which are current. VehicleDisposalReason lists reasons, each with flags for hard
 * deletion and for transfer to another agency. VehicleType is an id-and-name lookup.
 */
using COPOSWeb.Enums;
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography;

namespace COPOSWeb.Repository
{
    public class Vehicle {
        public int Id { get; set; }
        public int WorkTypeId { get; set; }
        public int AgencyId { get; set; }
        public DateTime? ApprovalDate { get; set; }
        public DateTime? PurchaseDate { get; set; }
        public DateTime? LeaseDate { get; set; }
        public String? Title { get; set; }
        public String? Vin { get; set; }
        public String? Make { get; set; }
        public int? Year { get; set; }
        public String? Dealer { get; set; }
        public bool? MelbenexLien { get; set; } // false = no, true = yes
        public bool? MelbenexTitle { get; set; } // false = no, true = yes
        public int? ConditionId { get; set; }
        public int? VehicleTypeId { get; set; }
        public decimal? Cost { get; set; }
        public string? DoeAwardNumber { get; set; }
        public bool? Costars { get; set; } // false = no, true = yes
        public bool? Bid { get; set; } // false = no, true = yes
        public string? ProgramVehicleUse { get; set; }
        public string? Comments { get; set; }
        /// <summary>
        /// DisposalReasonId and DisposalDate are both nullable. AgencyReceivingTransfer holds the
        /// receiving agency as free text, not as an id.
        /// </summary>
        public int? DisposalReasonId { get; set; }
        public int StatusId { get; set; }
        public DateTime? DisposalDate { get; set; }
        public String? AgencyReceivingTransfer { get; set; }
        public List<VehicleFundingSource> VehicleFundingSources { get; set; }

    }

    public class VehicleDisposalReason {
        public int Id { get; set; }
        /// <summary>
        /// WorkTypeId is nullable here, unlike on Vehicle, so a reason can apply without a work
        /// type.
        /// </summary>
        public int? WorkTypeId { get; set; }
        public string Name { get; set; }
        public bool HardDelete { get; set; }
        public bool TransferredToAnotherAgency { get; set; }
    }

    public class VehicleFundingSource {
        public int Id { get; set; }
        public int VehicleId { get; set; }
        public int FundingSourceId { get; set; }
        public bool IsCurrent { get; set; }
        public Vehicle Vehicle { get; set; }
    }

    public class VehicleType {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}

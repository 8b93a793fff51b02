/*
 * Builds a vehicle record for the web layer from a Vehicle entity, its current and original
 * funding sources, and the owning agency. The main constructor copies the vehicle's fields one for
 * one. It then derives funding source id lists, a comma-separated list of current funding source
 * names, and the agency's full and short names. Any of the three extra arguments may be null,
 * which leaves the matching derived properties null. TypeDisplay and DisposalReasonDisplay are not
 * set by either constructor.
 */
using COPOSWeb.Repository;

namespace COPOSWeb.Repository.DTO
{
    public class VehicleDTO
    {
        /// <summary>
        /// The vehicle argument must be non-null because it is dereferenced unconditionally.
        /// </summary>
        public VehicleDTO(Vehicle vehicle, List<FundingSource> currentFundingSources, List<FundingSource> originalFundingSources, Agency agency) {
            Id = vehicle.Id;
            WorkTypeId = vehicle.WorkTypeId;
            AgencyId = vehicle.AgencyId;
            ApprovalDate = vehicle.ApprovalDate;
            PurchaseDate = vehicle.PurchaseDate;
            LeaseDate = vehicle.LeaseDate;
            Title = vehicle.Title;
            Vin = vehicle.Vin;
            Make = vehicle.Make;
            Year = vehicle.Year;
            Dealer = vehicle.Dealer;
            MelbenexLien = vehicle.MelbenexLien;
            MelbenexTitle = vehicle.MelbenexTitle;
            ConditionId = vehicle.ConditionId;
            VehicleTypeId = vehicle.VehicleTypeId;
            Cost = vehicle.Cost;
            DoeAwardNumber = vehicle.DoeAwardNumber;
            Costars = vehicle.Costars;
            Bid = vehicle.Bid;
            ProgramVehicleUse = vehicle.ProgramVehicleUse;
            Comments = vehicle.Comments;
            DisposalReasonId = vehicle.DisposalReasonId;
            StatusId = vehicle.StatusId;
            DisposalDate = vehicle.DisposalDate;
            AgencyReceivingTransfer = vehicle.AgencyReceivingTransfer;

            // Both current funding source properties stay null when no list is passed; an empty
            // list gives an empty id list and an empty display string.
            if(currentFundingSources != null)
            {
                CurrentFundingSourceIds = currentFundingSources.Select(f => f.Id).ToList();
                CurrentFundingSourceDisplay = "";
                // Each name gets a leading space and a trailing comma; trimming then removes the
                // outer spaces and the final comma, so "Alpha" and "Beta" become "Alpha, Beta".
                currentFundingSources.ForEach(f => CurrentFundingSourceDisplay += " " + f.Name + ",");
                CurrentFundingSourceDisplay = CurrentFundingSourceDisplay.Trim().TrimEnd(',');
            }
            
            // Only ids are kept for the original sources; no display string is built for them.
            if(originalFundingSources != null)
            {
                OriginalFundingSourceIds = originalFundingSources.Select(f => f.Id).ToList();
            }

            if(agency != null)
            {
                // A null agency name becomes an empty string, while a null agency leaves both name
                // properties null.
                AgencyName = agency.AgencyName ?? "";
                // The short name is looked up for the vehicle's work type.
                AgencyShortName = agency.GetShortName(vehicle.WorkTypeId);
            }
        }

        public VehicleDTO() { }
        public int Id { get; set; }
        public int WorkTypeId { get; set; }
        public int AgencyId { get; set; }
        public DateTime? ApprovalDate { get; set; }
        public DateTime? PurchaseDate { get; set; }
        public DateTime? LeaseDate { get; set; }
        public string? Title { get; set; }
        public string? Vin { get; set; }
        public string? Make { get; set; }
        public int? Year { get; set; }
        public string? Dealer { get; set; }
        public bool? MelbenexLien { get; set; }
        public bool? MelbenexTitle { get; set; }
        public int? ConditionId { get; set; }
        public int? VehicleTypeId { get; set; }
        public decimal? Cost { get; set; }
        public string? DoeAwardNumber { get; set; }
        public bool? Costars { get; set; }
        public bool? Bid { get; set; }
        public string? ProgramVehicleUse { get; set; }
        public string? Comments { get; set; }
        public int? DisposalReasonId { get; set; }
        public int StatusId { get; set; }
        public DateTime? DisposalDate { get; set; }
        public string? AgencyReceivingTransfer { get; set; }
        public string? AgencyName { get; set; }
        public string? AgencyShortName { get; set; }
        public List<int>? OriginalFundingSourceIds { get; set; }
        public List<int>? CurrentFundingSourceIds { get; set; }
        public string? CurrentFundingSourceDisplay { get; set; }
        public string? TypeDisplay {  get; set; }
        public string? DisposalReasonDisplay { get; set; }

    }
}

/*
 * Builds a display-ready view of one equipment record. The main constructor copies the entity's
 * fields and turns null text into empty strings. It then turns the given funding sources into a
 * list of ids and one comma-separated name string, and adds the agency's full and short names when
 * an agency is given. ConditionDisplay and DisposalReasonDisplay are not set by either
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace COPOSWeb.Repository.DTO
{
    public class EquipmentDTO
    {
        public int Id { get; set; }
        public int WorkTypeId { get; set; }
        public int AgencyId { get; set; }
        public DateTime? DateAquired { get; set; }
        public string MelbenexSticker { get; set; }
        public string MfgSerial { get; set; }
        public string ContractNumber { get; set; }
        public string DoeAward { get; set; }
        public decimal? AcquisitionCost { get; set; }
        public string Description { get; set; }
        public int? ConditionId { get; set; }
        public string Comments { get; set; }
        public int? DisposalReasonId { get; set; }
        public DateTime? DisposalDate { get; set; }
        public decimal? SalePrice { get; set; }
        public string AgencyName { get; set; }
	    public string AgencyShortName { get; set; }
	    public List<int> FundingSourceIds { get; set; }
        public string FundingSourceDisplay { get; set; }
        public string ConditionDisplay { get; set; }
        public string DisposalReasonDisplay { get; set; }

	    /// <summary>
	    /// equipment must not be null; fundingSources or agency may be null, which leaves the
	    /// funding fields or the agency names null.
	    /// </summary>
	    public EquipmentDTO(Equipment equipment, List<FundingSource> fundingSources, Agency agency)
        {
	        Id = equipment.Id;
	        WorkTypeId = equipment.WorkTypeId;
	        AgencyId = equipment.AgencyId;
	        DateAquired = equipment.DateAquired;
	        // Each null text field becomes "", while nullable numbers and dates are copied as they
	        // are.
	        MelbenexSticker = equipment.MelbenexSticker == null ? "" : equipment.MelbenexSticker;
	        MfgSerial = equipment.MfgSerial == null ? "" : equipment.MfgSerial;
	        ContractNumber = equipment.ContractNumber == null ? "" : equipment.ContractNumber;
	        DoeAward = equipment.DoeAward == null ? "" : equipment.DoeAward;
	        AcquisitionCost = equipment.AcquisitionCost;
	        Description = equipment.Description == null ? "" : equipment.Description;
	        ConditionId = equipment.ConditionId;
	        Comments = equipment.Comments == null ? "" : equipment.Comments;
	        DisposalReasonId = equipment.DisposalReasonId;
	        DisposalDate = equipment.DisposalDate;
	        SalePrice = equipment.SalePrice;
	        if (fundingSources != null)
	        {
		        FundingSourceIds = fundingSources.Select(f => f.Id).ToList();
                FundingSourceDisplay = "";
		        // Each source appends " Name,"; with sources Gas and Oil the string grows to "
		        // Gas, Oil,", and the next line trims it to "Gas, Oil". An empty list gives "" and
		        // an empty FundingSourceIds.
		        fundingSources.ForEach(f => FundingSourceDisplay = FundingSourceDisplay + " " + f.Name + ",");
		        FundingSourceDisplay = FundingSourceDisplay.Trim().TrimEnd(',');
	        }

	        if (agency != null)
	        {
		        AgencyName = agency.AgencyName ?? "";
		        // The short name depends on the equipment's work type, which is passed to the
		        // agency.
		        AgencyShortName = agency.GetShortName(equipment.WorkTypeId);
	        }

        }

        /// <summary>
        /// Leaves every field at its default, with null strings and a null id list.
        /// </summary>
        public EquipmentDTO() {}
    }
}

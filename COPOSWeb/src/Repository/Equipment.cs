/*
 * Describes one equipment item held by an agency. It keeps acquisition details and cost, the
 * description and condition, the disposal reason, date and sale price, and a status id.
 * EquipmentFundingSources holds the rows that link the item to its funding sources.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository;

public partial class Equipment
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

    public int StatusId { get; set; }

    public List<EquipmentFundingSource> EquipmentFundingSources { get; set; }
}

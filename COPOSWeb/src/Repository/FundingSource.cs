/*
 * A named funding source under a work type. It has optional flags for vehicle or equipment use and
 * for subcontractor use, optional start and end dates, and its report grant numbers.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository;

public partial class FundingSource
{
    public int Id { get; set; }

    public int WorkTypeId { get; set; }

    public string Name { get; set; }

    public bool? ForVehicleEquipment { get; set; }

    public bool? ForSubContractors { get; set; }

    public DateTime? StartDate { get; set; }

    public DateTime? EndDate { get; set; }

    public virtual ICollection<ReportGrantNumber> ReportGrantNumbers { get; set; }
}

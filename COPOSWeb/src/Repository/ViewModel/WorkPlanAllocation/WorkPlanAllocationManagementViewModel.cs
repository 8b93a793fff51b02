/*
 * Work plan allocations for one report year. Each plan has a contract number, date ranges and a
 * list of allocations, and each allocation splits an int amount across agencies. Plans also hold
 * per-agency totals and agency contract numbers. Totals are stored next to validity flags at both
 * plan and allocation level, not computed here.
 */
using COPOSWeb.Repository.DTO;
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.WorkPlanAllocation
{
    public class WorkPlanAllocationManagementViewModel
    {
        public List<AgencyDTO> Agencies { get; set; }

        public List<WorkPlanManagementViewModel> WorkPlans { get; set; }

        public int ReportYear { get; set; }

        public bool Readonly { get; set; }
    }

    public class WorkPlanManagementViewModel
    {
        /// <summary>
        /// Nullable here, while AgencyWapContractNumberViewModel.ProductionPlanId is a plain int.
        /// </summary>
        public int? ProductionPlanId { get; set; }

        public string PlanName { get; set; }

        public string ContractNumber { get; set; }

        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }

        public DateTime? MasterAgreementPeriodStartDate { get; set; }
        public DateTime? MasterAgreementPeriodEndDate { get; set; }

        public List<WorkPlanAllocationViewModel> WorkPlanAllocations { get; set; }

        public List<WorkPlanAllocationAgencyTotalViewModel> Totals { get; set; }
        public int Total { get; set; }
        public bool TotalValid { get; set; }

        public List<AgencyWapContractNumberViewModel> AgencyWapContractNumbers { get; set; }
    }

    public class AgencyWapContractNumberViewModel
    {
        public int ProductionPlanId { get; set; }
        public int AgencyId { get; set; }
        public string ContractNumber { get; set; }
        public string AgencyName { get; set; }
    }

    public class WorkPlanAllocationViewModel
    {
        /// <summary>
        /// Agency amount rows repeat this id, so each row names its allocation even when read
        /// outside AgencyAmounts.
        /// </summary>
        public int WorkPlanAllocationId { get; set; }

        public string Title { get; set; }

        public int Amount { get; set; }

        public List<WorkPlanAllocationAgencyAmountViewModel> AgencyAmounts { get; set; }

        /// <summary>
        /// Total and TotalValid are stored values; this type does not itself compare Total with
        /// Amount or with the sum of AgencyAmounts.
        /// </summary>
        public int Total { get; set; }
        public bool TotalValid { get; set; }

        /// <summary>
        /// Nullable, so an allocation can have no due date.
        /// </summary>
        public DateTime? DueDate { get; set; }
        public bool ReleasedToAgencies { get; set; }
    }

    public class WorkPlanAllocationAgencyAmountViewModel
    {
        public int AgencyId { get; set; }
        public int WorkPlanAllocationId { get; set; }
        public int Amount { get; set; }
        
        public string StatusHtml { get; set; }
    }

    public class WorkPlanAllocationAgencyTotalViewModel
    {
        public int AgencyId { get; set; }
        public int Total { get; set; }
    }
}

/*
 * Entity for a production plan attached to a report, with its names, optional plan and master
 * agreement date ranges, display texts, a health and safety percentage, and the AcpuRequired and
 * AcpuMax settings. It also collects allocations, budget data, discretionary requests and
 * per-agency contract numbers.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository
{
    public class ProductionPlan
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
        public int ReportId { get; set; }

        /// <summary>
        /// Now stored per agency
        /// </summary>
        [Obsolete("These are now stored per agency. Dont Use.")]
        public string ContractNumber { get; set; }
        /// <summary>
        /// All four dates are nullable, so either range may be unset or open at one end.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? MasterAgreementPeriodStartDate { get; set; }
        public DateTime? MasterAgreementPeriodEndDate { get; set; }
        public string FundingViewName { get; set; }
        public string ProductionPlanLinkName { get; set; }

        public string BudgetHeaderText { get; set; }
        public string ReviewLinkText { get; set; }

        /// <summary>
        /// Nullable decimal, so null means no percentage is set, which is distinct from zero.
        /// </summary>
        public decimal? HealthAndSafteyPercentage { get; set; }

        public bool? AcpuRequired { get; set; }
        public int? AcpuMax { get; set; }
        public string NavigationTreeText { get; set; }

        public virtual Report Report { get; set; }
        /// <summary>
        /// No constructor initializes these collections, so they stay null until they are assigned
        /// or loaded.
        /// </summary>
        public virtual ICollection<WorkPlanAllocation> WorkPlanAllocations { get; set; }

        public virtual ICollection<WapBudgetAnswer> WapBudgetAnswers { get; set; }
        public virtual ICollection<WapBudgetCategory> WapBudgetCategories { get; set; }
        public virtual ICollection<WapBudgetColumn> WapBudgetColumns { get; set; }
        public virtual ICollection<WapBudgetInfo> WapBudgetInfos { get; set; }
        public virtual ICollection<WapBudgetSubmission> WapBudgetSubmissions { get; set; }
        public virtual ICollection<DiscretionaryRequest> DiscretionaryRequests { get; set; }
        public virtual ICollection<AgencyWapContractNumber> AgencyWapContractNumbers { get; set; }
    }
}

using COPOSWeb.Repository.Interface;

namespace COPOSWeb.Repository.Service.ProductionPlanService
{
    public partial class ProductionPlanService(EDCEDContext context, CommonService commonService, AgencyService agencyService, ReportService reportService, ExportService exportService, WorkflowService workflowService, AllocationService allocationService, BudgetPlanService budgetPlanService, AdminSettingService adminSettingService) : IProductionPlanService
    {
        private readonly EDCEDContext _context = context;
        private readonly CommonService _commonService = commonService;
        private readonly AgencyService _agencyService = agencyService;
        private readonly ReportService _reportService = reportService;
        private readonly ExportService _exportService = exportService;
        private readonly WorkflowService _workflowService = workflowService;
        private readonly AllocationService _allocationService = allocationService;
        private readonly BudgetPlanService _budgetPlanService = budgetPlanService;
        private readonly AdminSettingService _adminSettingService = adminSettingService;

        /// <summary>
        /// Holds everything loaded for one work plan budget so the pieces can be passed around as a
        /// single object instead of many separate arguments.
        /// </summary>
        private class WapBudgetContent
        {
            /// <summary>
            /// Marks whether this content is built for the discretionary budget rather than the
            /// regular work plan budget.
            /// </summary>
            public bool ForDiscretionaryBudget { get; set; }
            public string ContractNumber { get; set; }
            public Agency Agency { get; set; }
            public Report Report { get; set; }
            public string FiscalYearString { get; set; }
            public ProductionPlan ProductionPlan { get; set; }
            public List<WapBudgetAnswer> WapBudgetAnswers { get; set; }
            public List<WapBudgetCategory> WapBudgetCategories { get; set; }
            public List<WapBudgetColumn> WapBudgetColumns { get; set; }
            public List<WapBudgetSubmission> WapBudgetSubmissions { get; set; }
            public List<WorkPlanAllocation> WorkPlanAllocations { get; set; }
            /// <summary>
            /// A single allocation picked out of WorkPlanAllocations, kept apart so callers need
            /// not search the list again.
            /// </summary>
            public WorkPlanAllocation CurrentAllocation { get; set; }
            public List<DiscretionaryRequest> ProcessedDiscretionaryRequests { get; set; }
            public List<WorkPlanAllocationAgencyAmount> WorkPlanAllocationAgencyAmounts { get; set; }
            public WapBudgetInfo WapBudgetInfo { get; set; }
            public List<AdditionalFundingAnswer> AdditionalFundingAnswers { get; set; }
        }

        /// <summary>
        /// Pairs the extra funding field definitions with the rules that check them, so both travel
        /// together.
        /// </summary>
        private class AdditionalFundingFieldSet
        {
            public List<AdditionalFundingFieldDefinition> Fields { get; set; }
            public List<AdditionalFundingValidationRule> ValidationRules { get; set; }
        }

        private partial class AdditionalFundingValidationRule
        {
            public string FieldIdentifier2 { get; set; }
            public string ErrorMessage { get; set; }
            /// <summary>
            /// Defaults to false, so a rule applies in every case unless it is marked for extra
            /// funding only.
            /// </summary>
            public bool AdditionalFundingOnly { get; set; } = false;
        }
    }
}

/*
 * Saves contract details for several production plans at once. Each entry gives a plan id, a
 * contract number, optional contract start and end dates, and optional master agreement period
 * start and end dates.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository.DTO
{
    public class SaveProductionPlanContractInfoDTO
    {
        public List<ProductionPlanContractInfoDTO> ProductionPlans { get; set; }
    }

    public class ProductionPlanContractInfoDTO
    {
        public int Id { get; set; }
        public string ContractNumber { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? MasterAgreementPeriodStartDate { get; set; }
        public DateTime? MasterAgreementPeriodEndDate { get; set; }
    }
}

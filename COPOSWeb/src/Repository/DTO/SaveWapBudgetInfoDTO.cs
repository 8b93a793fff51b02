/*
 * Saves Wap budget header data for a production plan, with a flag and an optional id for a
 * discretionary budget. It also carries funding release and revision numbers and dates, the
 * average cost per unit and additional funding answers.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository.DTO
{
    public class SaveWapBudgetInfoDTO
    {
        public int ProductionPlanId { get; set; }
        public bool ForDiscretionaryBudget { get; set; }
        public int? DiscretionaryRequestId { get; set; }
        public string FundingReleaseNumber { get; set; }
        public DateTime? FundingReleaseDate { get; set; }
        public string RevisionNumber { get; set; }
        public DateTime? RevisionDate { get; set; }
        /// <summary>
        /// A whole int, so a fractional cost cannot be carried.
        /// </summary>
        public int AverageCostPerUnit { get; set; }
        public List<AdditionalFundingAnswerDTO> AdditionalFundingAnswers { get; set; }
    }
}

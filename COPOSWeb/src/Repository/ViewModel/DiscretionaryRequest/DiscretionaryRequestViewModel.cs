/*
 * Carries one discretionary request to its page. It holds the request DTO, its questions and
 * budget lines, agency and staff names, and flags for read-only, submission, processing and
 * deny-funding state. Each availability flag comes with its own tooltip string.
 * FinalTotalMatchesAmount is set from outside, so nothing here checks the budget totals.
 */
using COPOSWeb.Repository.DTO;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.DiscretionaryRequest
{
    public class DiscretionaryRequestViewModel
    {
        public DiscretionaryRequestDTO DiscretionaryRequest { get; set; }
        public List<DiscretionaryRequestQuestionViewModel> Questions { get; set; }
        public List<DiscretionaryRequestBudgetItemViewModel> BudgetItems { get; set; }
        public int WorkTypeId { get; set; }
        public bool Readonly { get; set; }
        public bool SubmissionAvailable { get; set; }
        public bool IsSubmitted { get; set; }
        public bool IsProcessed { get; set; }
        /// <summary>
        /// Nullable, so a request with IsProcessed false can have no processed date.
        /// </summary>
        public DateTime? ProcessedDate { get; set; }
        public bool ProcessAvailable { get; set; }
        public string ProcessTooltip { get; set; }
        public bool DenyFundingAvailable { get; set; }
        public string DenyFundingTooltip { get; set; }
        public string AgencyName { get; set; }
        public string AgencyShortName { get; set; }
        public int AgencyId { get; set; }
        public bool LoggedInUserIsSystemAdmin { get; set; }
        public string ProgramSpecialistName { get; set; }
        public string ProcessorName { get; set; }
        public string ReportName { get; set; }
        public string LoggedInUserName { get; set; }
        public bool FinalTotalMatchesAmount { get; set; }
        public string LastSavedBy { get; set; }
        /// <summary>
        /// Nullable with LastSavedBy as a plain string, so a request that was never saved can show
        /// neither.
        /// </summary>
        public DateTime? LastSaved { get; set; }
    }
}

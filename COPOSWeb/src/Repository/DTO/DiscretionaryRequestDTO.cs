/*
 * Carries one discretionary request with its four child lists: documents, row answers, budget
 * answers and narrative answers. Amount, processed amount, status and submit date each come as a
 * separate display string alongside or instead of the raw value. No code here keeps a raw value
 * and its display string in step.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.DTO
{
    public class DiscretionaryRequestDTO
    {
	    public int Id { get; set; }
	    public int ReportId { get; set; }
	    public int? ProductionPlanId { get; set; }
		public string Name { get; set; }
		/// <summary>
		/// Amount and ProcessedAmount are nullable whole numbers; their display strings are
		/// independent properties.
		/// </summary>
		public int? Amount { get; set; }
		public string AmountDisplay { get; set; }
		public int? ProcessedAmount { get; set; }
		public string ProcessedAmountDisplay { get; set; }
		public int Status { get; set; }
		public string StatusText { get; set; }
		public string DateSubmittedDisplay { get; set; }
		public string Goal1 { get; set; }
		public string Goal2 { get; set; }
		public string Goal3 { get; set; }
		public string? AgencyComments { get; set; }
		public string? MelbenexComments { get; set; }
		public bool Disposed { get; set; }
		public string? ContractNumber { get; set; }
        /// <summary>
        /// The lists have no initializers, so each is null until assigned.
        /// </summary>
        public List<DiscretionaryRequestDocumentDTO> Documents { get; set; }
        public List<DiscretionaryRequestAnswerDTO> Answers { get; set; }
        public List<DiscretionaryRequestBudgetAnswerDTO> BudgetAnswers { get; set; }
        public List<DiscretionaryRequestNarrativeAnswerDTO> NarrativeAnswers { get; set; }
    }
}

/*
 * Holds one budget item's integer amount and other text for a discretionary request.
 */
namespace COPOSWeb.Repository.DTO
{
    public class DiscretionaryRequestBudgetAnswerDTO
    {
	    public int BudgetItemId { get; set; }
	    public int DiscretionaryRequestId { get; set; }
        public int Answer { get; set; }
        public string OtherText { get; set; }

        /// <summary>
        /// Missing-field flags that travel with the answer; nothing here sets them.
        /// </summary>
        public bool MissingOtherText { get; set; }
        public bool MissingAmount { get; set; }
    }
}

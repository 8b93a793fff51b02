/*
 * Describes one line of a discretionary request budget. FormLevel sets the line's depth, flags
 * mark header, total and final total rows, and Total holds a whole-number amount because it is an
 * int.
 */
namespace COPOSWeb.Repository.ViewModel.DiscretionaryRequest
{
    public class DiscretionaryRequestBudgetItemViewModel
    {
        public int Id { get; set; }
        public string Text { get; set; }
        public string EsaText { get; set; }
        public string EsaCssClass { get; set; }

        /// <summary>
        /// 0 - Category
        /// 1 - Account
        /// 2 - Summary Account
        /// </summary>
        public int FormLevel { get; set; }
        public bool IsHeader { get; set; }
        public bool IsTotal { get; set; }
        public int Total { get; set; }
        public bool IsFinalTotal { get; set; }
    }
}

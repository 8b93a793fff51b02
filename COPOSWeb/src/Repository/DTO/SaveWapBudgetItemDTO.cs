/*
 * Saves one Wap budget item, optionally for a discretionary budget, with an optional other index
 * and text. Its answers are whole-number values, each keyed by a budget column id.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.DTO
{
    public class SaveWapBudgetItemDTO
    {
        public bool ForDiscretionaryBudget { get; set; }
        public int? DiscretionaryRequestId { get; set; }
        public int WapBudgetItemId { get; set; }
        public int? OtherIndex { get; set; }
        public string OtherText { get; set; }
        public List<SaveWapBudgetAnswerDTO> Answers { get; set; }
    }

    public class SaveWapBudgetAnswerDTO
    {
        public int WapBudgetColumnId { get; set; }
        public int Answer { get; set; }
    }
}

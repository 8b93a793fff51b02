/*
 * One budget line and its answers. Each item carries display text, a form level, header and total
 * flags, an int total, and flags for a missing amount or missing other text. Its answers are keyed
 * by work plan allocation id.
 */
using COPOSWeb.Repository.ViewModel.WorkPlan;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.WorkPlan
{
    public class BudgetItemViewModel
    {
        public int Id { get; set; }
        public string Text { get; set; }
        public string EsaText { get; set; }
        public string EsaCssClass { get; set; }
        public int FormLevel { get; set; }
        public bool IsHeader { get; set; }
        public bool IsTotal { get; set; }
        public bool IsFinalTotal { get; set; }
        public string OtherText { get; set; }
        public List<BudgetAnswerViewModel> Answers { get; set; }
        public int Total { get; set; }
        public bool MissingAmount { get; set; }
        public bool MissingOtherText { get; set; }
        public bool HasAnswers { get; set; }
    }

    public class BudgetAnswerViewModel
    {
        public int WorkPlanAllocationId { get; set; }
        /// <summary>
        /// Answer is an int, so amounts are whole numbers, matching the item's int Total.
        /// </summary>
        public int Answer { get; set; }
        public bool Readonly { get; set; }
    }
}

/*
 * A goal with its id and text, at the top of the goal, category and standard nesting.
 */
using COPOSWeb.Enums;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.OsReport
{
    public class GoalViewModel
    {
        public int GoalId { get; set; }
        public string Text { get; set; }
        public List<CategoryViewModel> Categories { get; set; }
    }
}

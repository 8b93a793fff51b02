/*
 * A category inside a goal, holding its id, long and short text, and the standard view models it
 * contains.
 */
using COPOSWeb.Enums;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.OsReport
{
    public class CategoryViewModel
    {
        public int CategoryId { get; set; }
        public string Text { get; set; }
        public string ShortText { get; set; }
        public List<StandardViewModel> Standards { get; set; }
    }
}

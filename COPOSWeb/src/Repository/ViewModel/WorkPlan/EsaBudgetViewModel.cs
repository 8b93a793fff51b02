/*
 * A budget table: a text column header, a list of value column headers, and rows that each hold
 * text, a list of int values, a CSS class and a header flag.
 */
namespace COPOSWeb.Repository.ViewModel.WorkPlan
{
    public class EsaBudgetViewModel
    {
        public string TextColumnHeader { get; set; }
        public List<string> ValueColumnHeaders { get; set; }
        public List<EsaBudgetItemViewModel> Items { get; set; }
        public int ReportYear { get; set; }
        public string AgencyName { get; set; }
    }

    public class EsaBudgetItemViewModel
    {
        public string Text { get; set; }
        public List<int> Values { get; set; }
        public string CssClass { get; set; }
        public bool IsHeader { get; set; }
    }
}

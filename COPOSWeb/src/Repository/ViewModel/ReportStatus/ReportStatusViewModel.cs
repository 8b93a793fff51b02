/*
 * Status items for one report year and quarter. The top model holds a list of named groups, and
 * each group holds items that pair a link (Url, Linkname) with status text and the IsApplicable
 * and IsComplete flags.
 */
namespace COPOSWeb.Repository.ViewModel.ReportStatus
{
    public class ReportStatusGroupViewModel
    {
        public string Name { get; set; }
        public List<ReportStatusItemViewModel> Items { get; set; }
    }

    public class ReportStatusItemViewModel
    {
        public string Url { get; set; }
        public string Linkname { get; set; }
        public string StatusText { get; set; }
        public bool IsApplicable { get; set; }
        public bool IsComplete { get; set; }
    }

    public class ReportStatusViewModel
    {
        public string QuarterText { get; set; }
        public int ReportYear { get; set; }
        public int CurrentQuarter { get; set; }
        public bool IsWorkPlanReportYear { get; set; }
        public List<ReportStatusGroupViewModel> Groups { get; set; }
    }
}

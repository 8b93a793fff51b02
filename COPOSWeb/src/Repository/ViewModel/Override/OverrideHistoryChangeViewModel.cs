/*
 * One row of an override's change history, placed by part and section names and orders, with the
 * item name, optional quarter, current and override values and display HTML. The order fields are
 * nullable ints, so any sorting over them must handle missing values.
 */
using COPOSWeb.Enums;

namespace COPOSWeb.Repository.ViewModel.Override
{
    public class OverrideHistoryChangeViewModel
    {
        public string PartName { get; set; }
        public int? PartOrder{ get; set; }
        public string SectionName { get; set; }
        public int? SectionOrder { get; set; }
        public string ItemName { get; set; }
        public string ItemNameDisplayHtml { get; set; }
        public ReportQuarter? Quarter { get; set; }
        public string QuarterText { get; set; }
        public string CurrentValue { get; set; }
        public string OverrideValue { get; set; }
        public string ChangeDisplayHtml { get; set; }
    }
}

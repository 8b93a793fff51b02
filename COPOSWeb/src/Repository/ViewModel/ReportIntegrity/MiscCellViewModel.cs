/*
 * One cell in a miscellaneous row, which can be a filler, a label or a value, optionally shown as
 * a dollar amount.
 */
namespace COPOSWeb.Repository.ViewModel.ReportIntegrity
{
    public class MiscCellViewModel
    {
        public bool IsFillerCell { get; set; }
        public bool IsLabelCell { get; set; }
        public string LabelText { get; set; }
        public string Value { get; set; }
        public bool IsDollarAmount { get; set; }
        public int Status { get; set; }
    }
}

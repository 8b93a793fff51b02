/*
 * One extra indicator with text, a string value, dollar and percent display flags and a status.
 */
namespace COPOSWeb.Repository.ViewModel.ReportIntegrity
{
    public class OtherIndicatorViewModel
    {
        public string Text { get; set; }
        public string Value { get; set; }
        public bool IsDollarAmount { get; set; }
        public bool IsPercent { get; set; }
        public int Status { get; set; }
    }
}

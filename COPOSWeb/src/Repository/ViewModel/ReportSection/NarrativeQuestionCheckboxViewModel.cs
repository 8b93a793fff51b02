/*
 * One checkbox in a narrative question, tied to a heading id and a client element id.
 */
namespace COPOSWeb.Repository.ViewModel.ReportSection
{
    public class NarrativeQuestionCheckboxViewModel
    {
        public int HeadingId { get; set; }
        public string Text { get; set; }
        public bool IsChecked { get; set; }
        public string ClientElementId { get; set; }
    }
}

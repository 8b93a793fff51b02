/*
 * The text box of a narrative question, with its heading id, maximum length, answer and client
 * element id.
 */
namespace COPOSWeb.Repository.ViewModel.ReportSection
{
    public class NarrativeQuestionTextViewModel
    {
        public int HeadingId { get; set; }
        public int MaxLength { get; set; }
        public string Answer { get; set; }
        public string ClientElementId { get; set; }
    }
}

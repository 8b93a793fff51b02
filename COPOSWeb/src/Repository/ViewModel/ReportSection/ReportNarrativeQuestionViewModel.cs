/*
 * A narrative question with its text, help text, one text box and a list of checkboxes.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.ReportSection
{
    public class ReportNarrativeQuestionViewModel
    {
        public int QuestionId { get; set; }
        public string QuestionText { get; set; }
        public string HelpText { get; set; }
        public NarrativeQuestionTextViewModel Textbox { get; set; }
        public List<NarrativeQuestionCheckboxViewModel> Checkboxes { get; set; }
    }
}

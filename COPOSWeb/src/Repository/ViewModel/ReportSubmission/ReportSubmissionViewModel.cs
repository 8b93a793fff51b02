/*
 * A flat set of flags and strings for a report's submission state: validity and submitted flags,
 * how the submission button looks (enabled, text, tooltip), popup HTML and a confirmation message.
 */
namespace COPOSWeb.Repository.ViewModel.ReportSubmission
{
    public class ReportSubmissionViewModel
    {
        public bool SubmissionAvailable { get; set; }
        public bool ReportValid { get; set; }
        public bool ReportSubmitted { get; set; }
        public bool LoggedInUserCanApproveStandards { get; set; }
        public string ConfirmationMessage { get; set; }
        public bool SubmissionButtonEnabled { get; set; }
        public string SubmissionButtonText { get; set; }
        public string SubmissionButtonTooltip { get; set; }
        public string PopupHtml { get; set; }
        public bool GenerateFullReport { get; set; }
    }
}

/*
 * One input within a report cell: heading data, question type, readonly state, a client element
 * id, displayed and raw answers, and separate validation flags with tooltip and message text.
 */
namespace COPOSWeb.Repository.ViewModel.ReportSection
{
    public class ReportInputViewModel
    {
        /// <summary>
        /// HeadingId, HeadingType and QuestionType are nullable ints, so an input can carry none of
        /// them.
        /// </summary>
        public int? HeadingId { get; set; }
        public string HeadingText { get; set; }
        public int? HeadingType { get; set; }
        public int? QuestionType { get; set; }
        public bool IsReadonly { get; set; }
        public string ClientElementId { get; set; }
        /// <summary>
        /// Answer and RawAnswer are separate strings, so the shown text and the raw value are kept
        /// apart.
        /// </summary>
        public string Answer { get; set; }
        public string RawAnswer { get; set; }
        public bool IsAutoCompleted { get; set; }
        public string AnswerType { get; set; }
        public bool HasValidationWarning { get; set; }
        public bool HasTargetEqualsEnrolledEqualsAcheivingWarning { get; set; }
        public bool HasInformationalValidationError { get; set; }
        public bool HasRequiresNoteValidationError { get; set; }
        public bool HasFatalValidationError { get; set; }
        public bool ShowValidationError { get; set; }
        public bool AgencyCapacityError { get; set; }
        public string Tooltip { get; set; }
        public string ErrorMessage { get; set; }
    }
}

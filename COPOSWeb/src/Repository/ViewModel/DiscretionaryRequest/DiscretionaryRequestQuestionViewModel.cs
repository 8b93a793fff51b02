namespace COPOSWeb.Repository.ViewModel.DiscretionaryRequest
{
    public class DiscretionaryRequestQuestionViewModel
    {
        /// <summary>
        /// Key used to match a posted answer back to its question.
        /// </summary>
        public int DiscretionaryRequestQuestionId { get; set; }

        /// <summary>
        /// The question text of this question displayed to the user.
        /// </summary>
        public string QuestionText { get; set; }

        /// <summary>
        /// A number of the form 1.a., 1.a.i., 2., that is a field on the page that appears in order for determining unanswered questions. 2024 Final version of MRR suggests this shouldn't be
        /// displayed to the user.
        /// </summary>
        public string QuestionNumber { get; set; }

        /// <summary>
        /// The text to display to the user for the question. If QuestionNumber was not null, this will be the
        /// concatenation of the QuestionNumber and QuestionText, otherwise it will equal the QuestionText.
        /// </summary>
        public string QuestionDisplayText { get; set; }

        /// <summary>
        /// The question type.
        /// 0 - Textbox
        /// 1 - Textarea
        /// 2 - Dropdown
        /// 3 - Checkbox
        /// </summary>
        public int QuestionType { get; set; }

        /// <summary>
        /// The maximum length of the answer to this question. Only applies to text answers.
        /// </summary>
        public int? MaxLength { get; set; }

        /// <summary>
        /// If the question is required or not.
        /// </summary>
        public bool Required { get; set; }
    }
}

/*
 * Defines one questionnaire question within a section. This includes its text, type code, length
 * limit, required flag, an imported-answer type and display column count.
 */
#nullable disable

namespace COPOSWeb.Repository
{
    public class AgencyQuestionnaireQuestion
    {
        public int Id { get; set; }
        public int AgencyQuestionnaireSectionId { get; set; }
        public string QuestionText { get; set; }
        public int AgencyQuestionnaireQuestionType { get; set; }
        public int? MaxLength { get; set; }
        public bool Required { get; set; }
        public int? AgencyQuestionnaireImportedAnswerType { get; set; }
        public int Columns { get; set; }
        /// <summary>
        /// Comment settings: HasComments turns on a comment box, and the three CommentsRequiredIf
        /// flags say for which yes, no or not-applicable answer the comment is required; the prompt
        /// and maximum length go with them.
        /// </summary>
        public bool? ListUnmetStandards { get; set; }
        public bool? HasComments { get; set; }
        public bool? CommentsRequiredIfNo { get; set; }
        public bool? CommentsRequiredIfYes { get; set; }
        public bool? CommentsRequiredIfNa { get; set; }
        public string CommentsPrompt { get; set; }
        public int? CommentsMaxLength { get; set; }
        public int Order { get; set; }
        /// <summary>
        /// Paired with PreviousAgencyQuestionnaireQuestionId, which names the question whose
        /// earlier value may be reused.
        /// </summary>
        public bool? UsePreviousYearValue { get; set; }
        public int? PreviousAgencyQuestionnaireQuestionId { get; set; }
        public string FollowUpQuestionsHtml { get; set; }
        public string HelpText { get; set; }
        public string MoreInformation { get; set; }
    }
}

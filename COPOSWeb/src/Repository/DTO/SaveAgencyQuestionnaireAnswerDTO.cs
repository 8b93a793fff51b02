/*
 * Saves one questionnaire answer for a question and an optional item. Separate nullable fields
 * hold a string, date, int, bool or yes/no/not-applicable answer.
 */
using System;

namespace COPOSWeb.Repository.DTO
{
    public class SaveAgencyQuestionnaireAnswerDTO
    {
        public int QuestionId { get; set; }
        public int? ItemId { get; set; }
        public string AnswerStr { get; set; }
        public DateTime? AnswerDate { get; set; }
        public int? AnswerInt { get; set; }
        public bool? AnswerBool { get; set; }
        public int? AnswerYesNoNotApplicable { get; set; }
    }
}

/*
 * Saves one follow-up question answer, with the same typed answer fields as
 * SaveAgencyQuestionnaireAnswerDTO but no item id.
 */
using System;

namespace COPOSWeb.Repository.DTO
{
    public class SaveAgencyQuestionnaireFollowUpAnswerDTO
    {
        public int FollowUpQuestionId { get; set; }
        public string AnswerStr { get; set; }
        public DateTime? AnswerDate { get; set; }
        public int? AnswerInt { get; set; }
        public bool? AnswerBool { get; set; }
        public int? AnswerYesNoNotApplicable { get; set; }
    }
}

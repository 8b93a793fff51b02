using System;

#nullable disable

namespace COPOSWeb.Repository
{
    /// <summary>
    /// Answer to a follow-up question, keyed by agency, parent question and follow-up question; it
    /// shares the typed answer slots of AgencyQuestionnaireAnswer through the common interface.
    /// </summary>
    public class AgencyQuestionnaireFollowUpAnswer : IAgencyQuestionnaireAnswer
    {
        public int Id { get; set; }
        public int AgencyId { get; set; }
        public int AgencyQuestionnaireQuestionId { get; set; }
        public int AgencyQuestionnaireFollowUpQuestionId { get; set; }
        public string AnswerStr { get; set; }
        public DateTime? AnswerDate { get; set; }
        public int? AnswerInt { get; set; }
        public bool? AnswerBool { get; set; }
        public int? AnswerYesNoNotApplicable { get; set; }
    }
}

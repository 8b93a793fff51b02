using System;

#nullable disable

namespace COPOSWeb.Repository
{
    /// <summary>
    /// One questionnaire answer per question, agency and report, with typed slots for text, date,
    /// number, yes/no and yes/no/not-applicable values. It has an optional item link for list
    /// questions, an optional document, a comment, and the time and user of the change.
    /// </summary>
    public class AgencyQuestionnaireAnswer : IAgencyQuestionnaireAnswer
    {
        public int Id { get; set; }
        public int AgencyQuestionnaireQuestionId { get; set; }
        public int? AgencyQuestionnaireItemId { get; set; }
        public int AgencyId { get; set; }
        public int ReportId { get; set; }
        public string AnswerStr { get; set; }
        public DateTime? AnswerDate { get; set; }
        public int? AnswerInt { get; set; }
        public bool? AnswerBool { get; set; }
        public int? AnswerYesNoNotApplicable { get; set; }
        public int? OsDocumentId { get; set; }
        public string Comment { get; set; }
        public DateTime? TimeStamp { get; set; }
        public int? UserId { get; set; }
    }
}

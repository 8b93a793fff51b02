/*
 * Exposes a questionnaire answer through typed slots for text, date, integer, boolean and a
 * yes/no/not-applicable integer, each of which may be null.
 */
namespace COPOSWeb.Repository
{
    public interface IAgencyQuestionnaireAnswer
    {
        string AnswerStr { get; set; }
        DateTime? AnswerDate { get; set; }
        int? AnswerInt { get; set; }
        bool? AnswerBool { get; set; }
        int? AnswerYesNoNotApplicable { get; set; }
    }
}

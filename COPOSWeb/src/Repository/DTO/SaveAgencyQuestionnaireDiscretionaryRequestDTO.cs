/*
 * Holds answers for one discretionary request. These cover whether the full amount was expended
 * with an explanation, three goal-met answers with comments, and a pilot project answer with an
 * explanation; the answers are nullable ints, not bools.
 */
namespace COPOSWeb.Repository.DTO
{
    public class SaveAgencyQuestionnaireDiscretionaryRequestDTO
    {
        public int DiscretionaryRequestId { get; set; }
        public int? FullAmountExpended { get; set; }
        public string NotExpendedExplanation { get; set; }
        public int? Goal1MetAnswer { get; set; }
        public int? Goal2MetAnswer { get; set; }
        public int? Goal3MetAnswer { get; set; }
        public string GoalComments { get; set; }
        public int? IsPilotProject { get; set; }
        public string PilotProjectExplanation { get; set; }
    }
}

/*
 * Holds one additional-funding answer tied to an identifier string and optional agency,
 * discretionary request, production plan and work-plan allocation ids, with the answer type kept
 * both as a number and as text.
 */
#nullable disable

namespace COPOSWeb.Repository
{
    public class AdditionalFundingAnswer
    {
        public int Id { get; set; }
        public string IdentifierString { get; set; }
        public int? AgencyId { get; set; }
        public int? DiscretionaryRequestId { get; set; }
        public int? ProductionPlanId { get; set; }
        public int? AnswerTypeInt { get; set; }
        public string AnswerTypeString { get; set; }
        public int? WorkPlanAllocationId { get; set; }

        /// <summary>
        /// Related discretionary request record for DiscretionaryRequestId.
        /// </summary>
        public virtual DiscretionaryRequest DiscretionaryRequest { get; set; }
    }
}

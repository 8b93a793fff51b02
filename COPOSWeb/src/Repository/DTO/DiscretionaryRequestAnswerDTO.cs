/*
 * Holds one row of answers for a discretionary request, ranked by Order: identified need, existing
 * program and funded program, each optional.
 */
namespace COPOSWeb.Repository.DTO
{
    public class DiscretionaryRequestAnswerDTO
    {
	    public int DiscretionaryRequestId { get; set; }
        public string? IdentifiedNeed { get; set; }
        public string? ExistingProgram { get; set; }
        public string? FundedProgram { get; set; }
        public int Order { get; set; }
    }
}

/*
 * Request payload for one ordered community action plan row of a report: the identified need, the
 * existing program and the funded program.
 */
namespace COPOSWeb.Repository.DTO
{
    public class UpdateCommunityActionPlanAnswerDTO
    {
        public int ReportId { get; set; }
        public int Order { get; set; }
        public string? IdentifiedNeed { get; set; }
        public string? ExistingProgram { get; set; }
        public string? FundedProgram { get; set; }
    }
}

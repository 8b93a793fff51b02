/*
 * Links a Cares question id to an optional annual report question id.
 */
namespace COPOSWeb.Repository.DTO
{
    public class CaresQuestionMappingDTO
    {
        public int? AnnualReportQuestionId { get; set; }
        public int CaresQuestionId { get; set; }
    }
}

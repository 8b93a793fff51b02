/*
 * Query for a report's enrollment goals, optionally per agency and with an added-indicator
 * section.
 */
namespace COPOSWeb.Repository.DTO
{
    public class GetEnrollmentGoalsDTO
    {
        public int ReportId { get; set; }
        public int? AgencyId { get; set; }
        public int? AddAdditionalIndicatorSectionId { get; set; }
    }
}

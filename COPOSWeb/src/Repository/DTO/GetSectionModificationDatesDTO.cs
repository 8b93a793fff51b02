/*
 * Query for a report's section modification dates, optionally per agency, with sort column and
 * direction.
 */
namespace COPOSWeb.Repository.DTO
{
    public class GetSectionModificationDatesDTO
    {
        public int? AgencyId { get; set; }
        public int ReportId { get; set; }
        public string SortColumn { get; set; }
        public string SortDirection { get; set; }
    }
}

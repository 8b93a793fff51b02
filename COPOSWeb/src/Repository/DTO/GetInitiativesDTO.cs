/*
 * Query for a report's initiatives, optionally narrowed to one initiative or agency, with flags
 * for non-reportable, override and disposed items.
 */
namespace COPOSWeb.Repository.DTO
{
    public class GetInitiativesDTO
    {
        public int? InitiativeId { get; set; }
        public int? AgencyId { get; set; }
        public int ReportId { get; set; }
        public bool ExcludeNonReportable { get; set; }
        public bool OverrideInitiatives { get; set; }
        public bool Disposed { get; set; }
    }
}

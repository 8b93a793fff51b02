/*
 * Bundles optional ids for part, section, initiative, report and agency with flags and a nullable
 * font multiplier. Together they describe how a report section is requested.
 */
namespace COPOSWeb.Repository.DTO
{
    public class ReportSectionParamsDTO
    {
        public int? PartId { get; set; }
        public int? SectionId { get; set; }
        public int? InitiativeId { get; set; }
        public int? ReportId { get; set; }
        public int? AgencyId { get; set; }
        public bool Blank { get; set; }
        public bool Printed { get; set; }
        public decimal? FontMultiplier { get; set; }
        public bool Yty { get; set; }
        public bool AddAdditionalIndicator { get; set; }
    }
}

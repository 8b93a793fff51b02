/*
 * Carries general comment text for an initiative, report and indicator type.
 */
namespace COPOSWeb.Repository.DTO
{
    public class InitiativeGeneralCommentsDTO
    {
        public int InitiativeId { get; set; }
        public int ReportId { get; set; }
        public int IndicatorTypeId { get; set; }
        public string Text { get; set; }
    }
}

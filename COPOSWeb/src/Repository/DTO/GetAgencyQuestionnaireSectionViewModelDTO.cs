/*
 * Query for one questionnaire section, optionally per agency, with a report-rendering flag.
 */
namespace COPOSWeb.Repository.DTO
{
    public class GetAgencyQuestionnaireSectionViewModelDTO
    {
        public int SectionId { get; set; }
        public int? AgencyId { get; set; }
        public bool ForRenderingReport { get; set; }
    }
}

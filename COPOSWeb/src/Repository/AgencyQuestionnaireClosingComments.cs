/*
 * Free-text closing comments for one agency's questionnaire in one report.
 */
#nullable disable

namespace COPOSWeb.Repository
{
    public class AgencyQuestionnaireClosingComments
    {
        public int Id { get; set; }
        public int ReportId { get; set; }
        public int AgencyId { get; set; }
        public string Answer { get; set; }
    }
}

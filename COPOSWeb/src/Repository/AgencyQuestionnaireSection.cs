/*
 * A questionnaire section for one report, with its display order, help page and flags for
 * subcontractor, discretionary and single-section send-back use.
 */
#nullable disable

namespace COPOSWeb.Repository
{
    public class AgencyQuestionnaireSection
    {
        public int Id { get; set; }
        public int ReportId { get; set; }
        public string Name { get; set; }
        public bool ForSubContractors { get; set; }
        public bool ForDiscretionary { get; set; }
        public string HelpPageUrl { get; set; }
        public int Order { get; set; }
        public bool? CanSendBackSingleSection { get; set; }
    }
}

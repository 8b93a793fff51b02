/*
 * One selectable item of a question, ordered by Order, that may point to another item through
 * PreviousAgencyQuestionnaireItemId.
 */
#nullable disable

namespace COPOSWeb.Repository
{
    public class AgencyQuestionnaireItem
    {
        public int Id { get; set; }
        public int AgencyQuestionnaireQuestionId { get; set; }
        public int? PreviousAgencyQuestionnaireItemId { get; set; }
        public string ItemText { get; set; }
        public int Order { get; set; }
    }
}

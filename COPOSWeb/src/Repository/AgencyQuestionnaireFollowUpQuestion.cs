/*
 * Describes a follow-up question under a parent question: its position, its question, required and
 * validation type codes, and an optional maximum length.
 */
#nullable disable

namespace COPOSWeb.Repository
{
    public class AgencyQuestionnaireFollowUpQuestion
    {
        public int Id { get; set; }
        public int AgencyQuestionnaireQuestionId { get; set; }
        public int Order { get; set; }
        public int AgencyQuestionnaireQuestionType { get; set; }
        public int AgencyQuestionnaireRequiredType { get; set; }
        public int? AgencyQuestionnaireValidationType { get; set; }
        public int? MaxLength { get; set; }
    }
}

/*
 * Carries a partner type id with its full text and short text.
 */
namespace COPOSWeb.Repository.DTO
{
    public class InitiativePartnerTypeDTO
    {
        public int PartnerTypeId { get; set; }
        public string PartnerTypeText { get; set; }
        public string ShortText { get; set; }
    }
}

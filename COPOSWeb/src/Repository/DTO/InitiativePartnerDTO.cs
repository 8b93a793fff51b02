/*
 * Pairs a partner type with a string naming the partners.
 */
namespace COPOSWeb.Repository.DTO
{
    public class InitiativePartnerDTO
    {
        public InitiativePartnerTypeDTO PartnerType { get; set; }
        public string Partners { get; set; }
    }
}

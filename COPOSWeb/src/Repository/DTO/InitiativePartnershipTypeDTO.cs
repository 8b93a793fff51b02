/*
 * Pairs a partnership type id with its optional text.
 */
namespace COPOSWeb.Repository.DTO
{
    public class InitiativePartnershipTypeDTO
    {
        public int PartnershipTypeId { get; set; }
        public string? PartnershipTypeText { get; set; }
    }
}

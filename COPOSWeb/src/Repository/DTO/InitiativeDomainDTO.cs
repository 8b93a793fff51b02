/*
 * Pairs a domain id with its optional text.
 */
namespace COPOSWeb.Repository.DTO
{
    public class InitiativeDomainDTO
    {
        public int DomainId { get; set; }
        public string? DomainText { get; set; }
    }
}

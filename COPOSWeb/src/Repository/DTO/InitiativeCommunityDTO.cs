/*
 * Carries a community id and text, plus an Other flag with its own text.
 */
namespace COPOSWeb.Repository.DTO
{
    public class InitiativeCommunityDTO
    {
        public int CommunityId { get; set; }
        public string? CommunityText { get; set; }
        public bool Other { get; set; }
        public string? OtherText { get; set; }
    }
}

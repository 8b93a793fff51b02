/*
 * Saves a bookmarked URL for a report, with an optional masquerade agency id.
 */
namespace COPOSWeb.Repository.DTO
{
    public class SaveUserBookmarkDTO
    {
        public int ReportId { get; set; }
        public string Url { get; set; }
        public int? MasqueradeAgencyId { get; set; }
    }
}

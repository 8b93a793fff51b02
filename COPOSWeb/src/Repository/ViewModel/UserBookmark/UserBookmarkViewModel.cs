/*
 * A bookmark: link text and a URL for a report, with an optional work type id and an optional
 * masquerade agency id.
 */
namespace COPOSWeb.Repository.ViewModel.UserBookmark
{
    public class UserBookmarkViewModel
    {
        public int ReportId { get; set; }
        public int? WorkTypeId { get; set; }
        public int? MasqueradeAgencyId { get; set; }
        public string LinkText { get; set; }
        public string Url { get; set; }
    }
}

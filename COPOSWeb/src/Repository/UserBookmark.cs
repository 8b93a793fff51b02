/*
 * Bookmark row linking a user and a report to a saved URL, with a required TimeoutDate and a
 * nullable MasqueradeAgencyId.
 */
using System;

namespace COPOSWeb.Repository
{
    public partial class UserBookmark
    {
        public int UserBookmarkId { get; set; }

        public int UserId { get; set; }
        public int ReportId { get; set; }
        public int? MasqueradeAgencyId { get; set; }

        public string? Url { get; set; }

        public DateTime TimeoutDate { get; set; }

        public virtual User User { get; set; }
        public virtual Report Report { get; set; }
    }
}

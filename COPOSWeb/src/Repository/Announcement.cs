using System;

#nullable disable

namespace COPOSWeb.Repository
{
    /// <summary>
    /// This was used for an announcements page that has been removed
    /// </summary>
    [Obsolete("This was used for an announcements page that has been removed")]
    public class Announcement
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime CreatedDate { get; set; }
        public string Version { get; set; }
        public int TypeId { get; set; }
        public int? Disposed { get; set; }
    }
}

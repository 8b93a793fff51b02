/*
 * Carries a feedback submission: subject id, names, phone, email and explanation text.
 */
namespace COPOSWeb.Repository.DTO
{
    public class FeedBackDTO
    {
        public int subjectId { get; set; }
        public string? fName { get; set; }
        public string? LName { get; set; }
        public string? phone { get; set; }
        public string? email { get; set; }
        public string? explanation { get; set; }
    }
}

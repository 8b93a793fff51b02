/*
 * Points at a question or a heading by id; both are nullable.
 */
namespace COPOSWeb.Repository.DTO
{
    public class GroupItemDTO
    {
        public int? QuestionId { get; set; }
        public int? HeadingId { get; set; }
    }
}

/*
 * Pairs an answer type's numeric id with its display name.
 */
namespace COPOSWeb.Repository.DTO
{
    public class AnswerTypeDTO
    {
        public int AnswerTypeId { get; set; }
        public string? AnswerTypeName { get; set; }
    }
}

/*
 * Pairs a heading type id with its name.
 */
namespace COPOSWeb.Repository.DTO
{
    public class HeadingTypeDTO
    {
        public int HeadingTypeId { get; set; }
        public string HeadingTypeName { get; set; }
    }
}

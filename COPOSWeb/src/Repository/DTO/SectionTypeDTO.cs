/*
 * Pairs a section type id with its name.
 */
namespace COPOSWeb.Repository.DTO
{
    public class SectionTypeDTO
    {
        public int SectionTypeId { get; set; }
        public string SectionTypeName { get; set; }
    }
}

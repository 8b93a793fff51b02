/*
 * Names the section to save by its SectionId only.
 */
namespace COPOSWeb.Repository.DTO;

public class SaveSectionDTO
{
    public int SectionId { get; set; }
}

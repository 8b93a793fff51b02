/*
 * Holds a QC subject's id, text and guidance, without QC_SUBJECTDTO's extra flags.
 */
namespace COPOSWeb.Repository.DTO;

public class QCSubjectDTO
{
    public int Id { get; set; }
    public string Text { get; set; }
    public string Guidance { get; set; }
}

/*
 * Holds a QC subject's text, guidance and active flag, plus four further boolean flags.
 */
namespace COPOSWeb.Repository.DTO
{
    public class QC_SUBJECTDTO
    {
        public int Id { get; set; }
        public string Text { get; set; }
        public bool Active { get; set; }
        public string Guidance { get; set; }
        public bool ProgramSpecialist { get; set; }
        public bool HasPromotedRoles { get; set; }
        public bool MelbenexAdmins { get; set; }
    }
}

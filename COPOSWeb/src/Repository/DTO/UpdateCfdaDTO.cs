/*
 * Request payload that edits the number and name of one CFDA entry.
 */
namespace COPOSWeb.Repository.DTO
{
    public class UpdateCfdaDTO
    {
        public int CfdaId { get; set; }
        public string? CfdaNumber { get; set; }
        public string? CfdaName { get; set; }

    }
}

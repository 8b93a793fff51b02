/*
 * Carries the id of a discretionary request to deny with MelbenexComments text.
 */
namespace COPOSWeb.Repository.DTO
{
    public class DenyDiscretionaryRequestDTO
    {
        public int DiscretionaryRequestId { get; set; }
        public string MelbenexComments { get; set; }
    }
}

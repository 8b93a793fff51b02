/*
 * Wraps a discretionary request to save together with an IsMasquerading flag.
 */
namespace COPOSWeb.Repository.DTO
{
    public class SaveDiscretionaryRequestDTO
    {
        public bool IsMasquerading { get; set; }
        public DiscretionaryRequestDTO DiscretionaryRequest { get; set; }
    }
}

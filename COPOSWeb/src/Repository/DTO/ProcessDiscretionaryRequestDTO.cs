/*
 * Names a discretionary request to process and carries MelbenexComments with it.
 */
namespace COPOSWeb.Repository.DTO;

public class ProcessDiscretionaryRequestDTO
{
    public int DiscretionaryRequestId { get; set; }
    public string MelbenexComments { get; set; }
   
}

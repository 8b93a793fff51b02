/*
 * Carries agency and report ids with a message for sending back an override.
 */
namespace COPOSWeb.Repository.DTO;

public class SendBackOverrideDTO
{
    public int AgencyId { get; set; }
    public int ReportId { get; set; }
    public string Message { get; set; }
}

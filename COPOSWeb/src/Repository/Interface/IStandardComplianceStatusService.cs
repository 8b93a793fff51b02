/*
 * Gives standard compliance statuses for one standard of an agency, for all standards of an
 * agency, or with no agency id.
 */
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.Interface;

public interface IStandardComplianceStatusService
{
    public StandardComplianceStatusDTO GetStandardComplianceStatus(int agencyId, int standardId);
    public List<StandardComplianceStatusDTO> GetStandardComplianceStatuses(int agencyId);
    /// <summary>
    /// The parameterless overload takes no agency id to filter by.
    /// </summary>
    public List<StandardComplianceStatusDTO> GetStandardComplianceStatuses();
}

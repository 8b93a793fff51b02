/*
 * Carries an access request: agency id, phone, extension, email, a KeystoneGuid string and a list
 * of work types.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.DTO;

public class RequestSystemAccessDTO
{
    public int AgencyId { get; set; }
    public string Phone { get; set; }
    public string Ext { get; set; }
    public string Email { get; set; }
    public string KeystoneGuid { get; set; }
    public List<WorkTypeDTO> WorkTypes { get; set; }
}

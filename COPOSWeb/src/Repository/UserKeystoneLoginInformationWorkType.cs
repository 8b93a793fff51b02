/*
 * Links a KeystoneIDUserGuid string to a work type id, with no navigation properties.
 */
namespace COPOSWeb.Repository;

public partial class UserKeystoneLoginInformationWorkType
{
    public int Id { get; set; }

    public string KeystoneIDUserGuid { get; set; } = null!;

    public int WorkTypeId { get; set; }
}

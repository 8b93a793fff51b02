/*
 * Holds name, phone, extension, email and agency details for a login identity given by Username
 * and KeystoneIduserGuid. Request state lives in AccessRequested, Denied and RequestDate. UserId
 * and AgencyId are nullable, so a record can exist without a linked user or agency.
 */
using System;

namespace COPOSWeb.Repository;

public partial class UserKeystoneLoginInformation
{
    public string Username { get; set; } = null!;

    public string? FirstName { get; set; }

    public string? LastName { get; set; }

    public int? AgencyId { get; set; }

    public string? Phone { get; set; }

    public string? Extension { get; set; }

    public string? Email { get; set; }

    public int? UserId { get; set; }

    public bool? AccessRequested { get; set; }

    public bool? Denied { get; set; }

    public string KeystoneIduserGuid { get; set; } = null!;

    public DateTime? RequestDate { get; set; }

    public virtual Agency? Agency { get; set; }

    public virtual User? User { get; set; }
}

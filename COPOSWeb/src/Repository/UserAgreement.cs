/*
 * Join row recording the date a user agreed to an agreement; both navigations are required.
 */
using System;

namespace COPOSWeb.Repository;

public partial class UserAgreement
{
    public int UserId { get; set; }

    public int AgreementId { get; set; }

    public DateTime AgreeDate { get; set; }

    public virtual UserAgreementInfo Agreement { get; set; } = null!;

    public virtual User User { get; set; } = null!;
}

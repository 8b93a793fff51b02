/*
 * Agreement row holding a file path and effective date, with UserAgreements listing users'
 * acceptance records.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository;

public partial class UserAgreementInfo
{
    public int AgreementId { get; set; }

    public string? FilePath { get; set; }

    public DateTime EffectiveDate { get; set; }

    public virtual ICollection<UserAgreement> UserAgreements { get; set; } = new HashSet<UserAgreement>();
}

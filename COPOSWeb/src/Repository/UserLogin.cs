/*
 * Session row identified by a GUID. User's active-login query requires later TimeoutDate and
 * ExpirationDate values, a null LogOutDate and a LoginDate within 24 hours.
 */
using System;

namespace COPOSWeb.Repository;

public partial class UserLogin
{
    public Guid UserLoginGuid { get; set; }

    public int UserId { get; set; }

    public DateTime LoginDate { get; set; }

    public DateTime? LogOutDate { get; set; }

    public DateTime TimeoutDate { get; set; }

    public string? CurrentUrl { get; set; }

    public DateTime ExpirationDate { get; set; }

    public int? WorkTypeId { get; set; }

    public virtual User User { get; set; } = null!;
}

/*
 * Log entry whose keys to the agency, message, work type and two users (User and PerformedBy) are
 * all nullable, so an entry can exist without any of them; DateTime holds its timestamp and Notes
 * holds free text.
 */
using System;

namespace COPOSWeb.Repository;

public partial class TransactionLog
{
    public int Id { get; set; }

    public int? UserId { get; set; }

    public int? AgencyId { get; set; }

    public int? TransactionMsgId { get; set; }

    public int? PerformedById { get; set; }

    public DateTime? DateTime { get; set; }

    public string? Notes { get; set; }

    public int? WorkTypeId { get; set; }

    public virtual Agency? Agency { get; set; }

    public virtual User? PerformedBy { get; set; }

    public virtual TransactionMessage? TransactionMsg { get; set; }

    public virtual User? User { get; set; }

    public virtual WorkType? WorkType { get; set; }
}

/*
 * Lookup of message text keyed by TransactionId; TransactionLogs lists the log entries that
 * reference it.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository;

public partial class TransactionMessage
{
    public int TransactionId { get; set; }

    public string? TransactionMessage1 { get; set; }

    public virtual ICollection<TransactionLog> TransactionLogs { get; set; } = new HashSet<TransactionLog>();
}

/*
 * Holds one banner message with its type, optional start and end dates, enabled and disposed
 * flags, an optional work type and the acknowledgements users have made of it.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository;

public class BannerMessage
{
    public int Id { get; set; }

    public int MessageType { get; set; }

    public DateTime? StartDate { get; set; }

    public DateTime? EndDate { get; set; }

    public string MessageContent { get; set; } = null!;

    public bool Enabled { get; set; }

    public bool Disposed { get; set; }

    public int? WorkTypeId { get; set; }

    public virtual ICollection<BannerMessageUserAcknowledgement> BannerMessageUserAcknowledgements { get; set; } = null!;
}

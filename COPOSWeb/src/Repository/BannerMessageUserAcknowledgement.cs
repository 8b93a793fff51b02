/*
 * Records that one user acknowledged one banner message at a given time, with required navigations
 * to both.
 */
using System;

namespace COPOSWeb.Repository;

public class BannerMessageUserAcknowledgement
{
    public int Id { get; set; }

    public int BannerMessageId { get; set; }

    public int UserId { get; set; }

    public DateTime TimeStamp { get; set; }

    public virtual BannerMessage BannerMessage { get; set; } = null!;

    public virtual User User { get; set; } = null!;
}

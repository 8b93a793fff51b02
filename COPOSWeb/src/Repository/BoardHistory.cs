/*
 * Stores a dated snapshot of an agency's board: the maximum required member count, counts for the
 * public, private and low-income sectors, and the matching member ids kept as strings.
 */
using System;

namespace COPOSWeb.Repository;

public class BoardHistory
{
    public int Id { get; set; }

    public int AgencyId { get; set; }

    public DateTime HistoryDate { get; set; }

    public int MaxRequiredBoardMembers { get; set; }

    public int PublicBoardMembers { get; set; }

    public int PrivateBoardMembers { get; set; }

    public int LowIncomeBoardMembers { get; set; }

    public string PublicIds { get; set; } = null!;

    public string PrivateIds { get; set; } = null!;

    public string LowIncomeIds { get; set; } = null!;

    public virtual Agency Agency { get; set; } = null!;
}

/*
 * Records a user's approval of an agency's board, with the approver's initials and the approval
 * date.
 */
using System;

namespace COPOSWeb.Repository;

public class BoardApproval
{
    public int AgencyId { get; set; }

    public string Initials { get; set; } = null!;

    public int UserId { get; set; }

    public DateTime ApproveDate { get; set; }

    public virtual Agency Agency { get; set; } = null!;

    public virtual User User { get; set; } = null!;
}

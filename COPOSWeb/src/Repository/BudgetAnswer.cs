/*
 * Stores one agency's whole-number answer to a budget item under a work plan allocation, with free
 * text and an optional timestamp and user.
 */
using System;

namespace COPOSWeb.Repository;

public class BudgetAnswer
{
    public int Id { get; set; }

    public int WorkPlanAllocationId { get; set; }

    public int BudgetItemId { get; set; }

    public int AgencyId { get; set; }

    public string OtherText { get; set; } = null!;

    public int Answer { get; set; }

    public DateTime? TimeStamp { get; set; }

    public int? UserId { get; set; }
}

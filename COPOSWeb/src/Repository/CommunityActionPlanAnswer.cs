/*
 * Stores one ordered row of an agency's community action plan for a report: an identified need, an
 * existing program and an optional funded program.
 */
using System;

namespace COPOSWeb.Repository;

public class CommunityActionPlanAnswer
{
    public int Id { get; set; }

    public int AgencyId { get; set; }

    public int ReportId { get; set; }

    public string IdentifiedNeed { get; set; } = null!;

    public string ExistingProgram { get; set; } = null!;

    public string? FundedProgram { get; set; }

    public int Order { get; set; }

    public DateTime? TimeStamp { get; set; }

    public int? UserId { get; set; }
}

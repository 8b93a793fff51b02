/*
 * Tracks an open seat in one sector of an agency's board from a start date to an optional end
 * date, with optional links to the member removed and the member added.
 */
using System;

namespace COPOSWeb.Repository;

public class BoardVacancy
{
    public int Id { get; set; }

    public int AgencyId { get; set; }

    public int SectorId { get; set; }

    public DateTime StartDate { get; set; }

    public DateTime? EndDate { get; set; }

    public int? RemovedId { get; set; }

    public int? AddedId { get; set; }

    public virtual BoardMember? Added { get; set; }

    public virtual Agency Agency { get; set; } = null!;

    public virtual BoardMember? Removed { get; set; }

    public virtual BoardMemberType Sector { get; set; } = null!;
}

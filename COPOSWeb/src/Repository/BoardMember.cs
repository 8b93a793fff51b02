/*
 * Holds one agency board member with name parts, sector, position, contact and term details, and
 * the vacancies linked to the member as added or removed. GetFullName builds display text from the
 * name parts, and IsChair tests the position against a fixed list of chair titles.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository;

public class BoardMember
{
    /// <summary>
    /// Both vacancy collections start empty rather than null.
    /// </summary>
    public BoardMember()
    {
        BoardVacancyAddeds = new HashSet<BoardVacancy>();
        BoardVacancyRemoveds = new HashSet<BoardVacancy>();
    }

    public int BoardMemberId { get; set; }

    public string Fname { get; set; } = null!;

    public string MiddleInitial { get; set; } = null!;

    public string Lname { get; set; } = null!;

    public string Suffix { get; set; } = null!;

    public int AgencyId { get; set; }

    public int SectorId { get; set; }

    public string Position { get; set; } = null!;

    public string Title { get; set; } = null!;

    public string County { get; set; } = null!;

    public string Phone { get; set; } = null!;

    public string Email { get; set; } = null!;

    public DateTime? StartTerm { get; set; }

    public DateTime? EndTerm { get; set; }

    public string RepresentativeFname { get; set; } = null!;

    public string RepresentativeLname { get; set; } = null!;

    public string Organization { get; set; } = null!;

    public string Committees { get; set; } = null!;

    public string Geographic { get; set; } = null!;

    public bool Disposed { get; set; }

    public DateTime DateCreated { get; set; }

    public DateTime? BoardStartDate { get; set; }

    public string Extension { get; set; } = null!;

    public virtual Agency Agency { get; set; } = null!;

    public virtual BoardMemberType Sector { get; set; } = null!;

    public virtual ICollection<BoardVacancy> BoardVacancyAddeds { get; set; }

    public virtual ICollection<BoardVacancy> BoardVacancyRemoveds { get; set; }

    /// <summary>
    /// Joins the parts with single spaces, adds a period after the middle initial, and skips an
    /// empty or null middle initial or suffix; for example, "Ann", "B", "Lee" and "" give "Ann B.
    /// Lee".
    /// </summary>
    public string GetFullName()
    {
        string name = Fname;
        if (MiddleInitial != "" && MiddleInitial != null)
            name = name + " " + MiddleInitial + ".";
        name = name + " " + this.Lname;
        if (Suffix != "" && Suffix != null)
            name = name + " " + Suffix;
        return name;
    }

    public bool IsChair()
    {
        List<string> chairList = new List<string>()
        {
            "president",
            "boardpresident",
            "chair",
            "chairperson",
            "boardchair",
            "chairman",
            "boardchairperson",
            "boardchairman"
        };
        // Position is lowercased and stripped of spaces before the lookup, so "Board Chair"
        // matches, while "Vice Chair" becomes "vicechair" and does not; Position must be non-null
        // here.
        if (chairList.Contains(this.Position.ToLower().Replace(" ", "")))
        {
            return true;
        }
        else
            return false;
    }
}

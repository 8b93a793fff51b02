/*
 * Names one board sector by id and holds the board members and vacancies assigned to it; both
 * collections start as empty sets.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository;

public class BoardMemberType
{
    public BoardMemberType()
    {
        BoardMembers = new HashSet<BoardMember>();
        BoardVacancies = new HashSet<BoardVacancy>();
    }

    public int SectorId { get; set; }

    public string SectorName { get; set; } = null!;

    public virtual ICollection<BoardMember> BoardMembers { get; set; }

    public virtual ICollection<BoardVacancy> BoardVacancies { get; set; }
}

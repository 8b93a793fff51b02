/*
 * Free-text note entered by a user against a standard for one agency and stamped with DateEntered;
 * it has its own NoteId plus ids for all three.
 */
using System;

namespace COPOSWeb.Repository
{
    public class OsNote
    {
        public int NoteId { get; set; }
        public string NoteText { get; set; }
        public int StandardId { get; set; }
        public int UserId { get; set; }
        public DateTime DateEntered { get; set; }
        public int AgencyId { get; set; }

        public virtual Agency Agency { get; set; }
        public virtual OsStandard Standard { get; set; }
        public virtual User User { get; set; }
    }
}

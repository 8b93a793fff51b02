/*
 * Holds one note on a QC log, linked by LogId, with creation audit fields.
 */
using System;

namespace COPOSWeb.Repository.DTO
{
    public class QC_NoteDTO
    {
        public int LogId { get; set; }
        public string Note { get; set; }
        public DateTime CreatedOn { get; set; }
        public int CreatedById { get; set; }

    }
}

/*
 * Note attached to a log by LogId, with its text, creation time and creating user.
 */
using System;

namespace COPOSWeb.Repository
{
    public class QcLogNote
    {
        public int LogId { get; set; }
        public string Note { get; set; }
        public DateTime CreatedOn { get; set; }
        public int CreatedById { get; set; }

        public virtual User CreatedBy { get; set; }
    }
}

/*
 * Entry logged against a QC_SUBJECT with an explanation, creator and creation time. Resolution is
 * tracked by the Resolved flag plus an optional resolver id and date, and WorkTypeId is optional.
 */
using System;

namespace COPOSWeb.Repository
{
    public class QcLog
    {
        public int Id { get; set; }
        public int SubjectId { get; set; }
        public string Explanation { get; set; }
        public DateTime CreatedOn { get; set; }
        public int CreatedById { get; set; }
        public bool Resolved { get; set; }
        public int? ResolvedById { get; set; }
        public DateTime? ResolvedOn { get; set; }
        public int? WorkTypeId { get; set; }


        public virtual User CreatedBy { get; set; }
        public virtual User ResolvedBy { get; set; }
        public virtual QC_SUBJECT Subject { get; set; }
    }
}

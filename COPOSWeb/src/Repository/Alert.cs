/*
 * An alert raised for an agency, with text, creation date, type code and flags for worked, hidden
 * and program-specialist alerts. It has optional ids tying it to a standard, discretionary
 * request, report, related record or work type.
 */
using System;

#nullable disable

namespace COPOSWeb.Repository
{
    public class Alert
    {
        public int Id { get; set; }
        public int AgencyId { get; set; }
        public string AlertText { get; set; }
        public DateTime? CreatedDate { get; set; }
        /// <summary>
        /// Worked and WorkedDate are separate fields, so setting one does not set the other.
        /// </summary>
        public bool? Worked { get; set; }
        public bool? Hidden { get; set; }
        public int? StandardId { get; set; }
        public int AlertType { get; set; }
        public bool? IsProgramSpecialistAlert { get; set; }
        public DateTime? WorkedDate { get; set; }
        public string Description { get; set; }
        public int? DiscretionaryRequestId { get; set; }
        public int? ReportId { get; set; }
        public int? RelatedRecordId { get; set; }
        public int? WorkTypeId { get; set; }

        public virtual Agency Agency { get; set; }
        public virtual OsStandard Standard { get; set; }
    }
}

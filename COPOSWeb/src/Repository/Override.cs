/*
 * Entity for an agency's override on a report, carrying the justification, a response, approval
 * date and approver, a send-back justification, and whether and when it was sent to the agency.
 * Its OverrideHistories rows list the individual items.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository
{
    public class Override
    {
        public Override()
        {
            OverrideHistories = new HashSet<OverrideHistory>();
        }

        public int OverrideId { get; set; }
        public int AgencyId { get; set; }
        public int ReportId { get; set; }
        /// <summary>
        /// Status is a raw int whose values are not defined in this class.
        /// </summary>
        public int Status { get; set; }
        public string Justification { get; set; }
        public string MelbenexResponse { get; set; }
        public DateTime? ApprovalDate { get; set; }
        public int? ApprovedByUserId { get; set; }
        public string SendBackJustification { get; set; }
        public bool? SentToAgency { get; set; }
        public DateTime? DateSentToAgency { get; set; }

        public virtual Agency Agency { get; set; }
        public virtual User ApprovedByUser { get; set; }
        public virtual Report Report { get; set; }
        public virtual ICollection<OverrideHistory> OverrideHistories { get; set; }
    }
}

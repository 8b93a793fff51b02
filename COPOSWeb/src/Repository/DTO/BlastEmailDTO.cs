/*
 * Carries a bulk email's subject, body and attachment names, and its recipients: either AllUsers
 * or lists of work type and recipient type ids for To and Cc.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.DTO
{
    public class BlastEmailDTO
    {
        public string? Subject { get; set; }
        public string? Body { get; set; }
        public bool AllUsers { get; set; }
        public List<int>? WorkTypes { get; set; }
        public List<int>? ToRecipientTypes { get; set; }
        public List<int>? CcRecipientTypes { get; set; }
        public List<string>? AttachmentNames { get; set; }
        /// <summary>
        /// Marks a test send; TestEmailRecipient carries the address text that goes with it.
        /// </summary>
        public bool IsTestEmail { get; set; }
        public string? TestEmailRecipient { get; set; }
    }
}

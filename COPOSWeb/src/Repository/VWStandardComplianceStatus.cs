/*
 * Row for one standard at one agency: its text, its order within an optional category, its met and
 * approval state, its documentation, and its expiry data.
 */
namespace COPOSWeb.Repository
{

    public class VWStandardComplianceStatus
    {
        private readonly COPOSWebContext _context;

        public VWStandardComplianceStatus(COPOSWebContext context) {
            _context = context; 
        }

        public int StandardId { get; set; }
        public string Text { get; set; }
        public int StandardOrder { get; set; }
        /// <summary>
        /// CategoryId and CategoryOrder are both nullable, so any sort by category must handle rows
        /// that have no category.
        /// </summary>
        public int? CategoryId { get; set; }
        public int? CategoryOrder { get; set; }
        public int? GoalId { get; set; }
        public bool? MetStatus { get; set; } //null = default value (no), false = no, true = yes
        public DateTime? DateOfCompliance { get; set; }
        public string? ApprovalInitials { get; set; }
        public bool Required { get; set; }  
        public bool? Approved { get; set; }
        public int? NoDays { get; set; }
        public bool Private { get; set; }
        public int AgencyId { get; set; }
        public bool? HasDocumentation { get; set; }
        /// <summary>
        /// Expires, ExpirationDate and DaysUntilExpiration are nullable, while IsExpired is a plain
        /// bool, so a row always carries a definite expired flag even when it has no expiry data.
        /// </summary>
        public bool? Expires { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public bool? StandardIsMet { get; set; }
        public int? DaysUntilExpiration { get; set; }
        public bool IsExpired{ get; set; }
        public bool AwaitingApproval { get; set; }
        public bool AgencyIsMelbenex { get; set; }
    }
}

/*
 * Holds one compliance status row as plain properties, filled either through the empty constructor
 * and setters or by copying every column from a VWStandardComplianceStatus entity.
 */
using System;

namespace COPOSWeb.Repository.DTO
{
    /// <summary>
    /// Flattened row of the compliance status view for one standard at one agency.
    /// </summary>
    public class StandardComplianceStatusDTO
    {
        public int StandardId { get; set; }
        public string? Text { get; set; }
        public int StandardOrder { get; set; }
        public int? CategoryId { get; set; }
        public int? CategoryOrder { get; set; }
        public int? GoalId { get; set; }
        /// <summary>
        /// Nullable flags like this one have three states, and null is distinct from false, so
        /// readers must test for it explicitly, for example with == true.
        /// </summary>
        public bool? MetStatus { get; set; }
        public DateTime? DateOfCompliance { get; set; }
        public string? ApprovalInitials { get; set; }
        public bool Required { get; set; }
        public bool? Approved { get; set; }
        public int? NoDays { get; set; }
        public bool Private { get; set; }
        public int AgencyId { get; set; }
        public bool? HasDocumentation { get; set; }
        public bool? Expires { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public bool? StandardIsMet { get; set; }
        /// <summary>
        /// This value is copied as given from the entity and is never recomputed from
        /// ExpirationDate, so the two agree only as far as the source row does.
        /// </summary>
        public int? DaysUntilExpiration { get; set; }
        public bool IsExpired { get; set; }
        public bool AwaitingApproval { get; set; }
        /// <summary>
        /// Leaves every property at its default: zero for the ints, false for the plain bools, and
        /// null for Text and the nullable members.
        /// </summary>
        public StandardComplianceStatusDTO() { }
        /// <summary>
        /// Copies each view column one to one.
        /// </summary>
        public StandardComplianceStatusDTO(VWStandardComplianceStatus entity)
        {
            // A null entity throws NullReferenceException here, before any property has been set.
            StandardId = entity.StandardId;
            Text = entity.Text;
            StandardOrder = entity.StandardOrder;
            CategoryId = entity.CategoryId;
            CategoryOrder = entity.CategoryOrder;
            GoalId = entity.GoalId;
            MetStatus = entity.MetStatus;
            DateOfCompliance = entity.DateOfCompliance;
            ApprovalInitials = entity.ApprovalInitials;
            Required = entity.Required;
            Approved = entity.Approved;
            NoDays = entity.NoDays;
            Private = entity.Private;
            AgencyId = entity.AgencyId;
            HasDocumentation = entity.HasDocumentation;
            Expires = entity.Expires;
            ExpirationDate = entity.ExpirationDate;
            StandardIsMet = entity.StandardIsMet;
            DaysUntilExpiration = entity.DaysUntilExpiration;
            IsExpired = entity.IsExpired;
            AwaitingApproval = entity.AwaitingApproval;
        }
    }
}

/*
 * Carries a banner message's stored fields together with display values: type and status text, CSS
 * class, work type name and an active-or-scheduled flag.
 */
using System;

namespace COPOSWeb.Repository.DTO
{
    public class BannerMessageDTO
    {
        public int Id { get; set; }
        public int MessageType { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int? WorkTypeId { get; set; }
        public string? MessageContent { get; set; }
        public bool Enabled { get; set; }
        public bool Disposed { get; set; }

        /// <summary>
        /// The properties from here down are display values; nothing in this class computes or sets
        /// them.
        /// </summary>
        public string MessageTypeDisplayString { get; set; }
        public string StatusDisplayString { get; set; }
        public bool IsActiveOrScheduled { get; set; }
        public string MessageTypeCssClass { get; set; }
        public string? WorkTypeName { get; set; }
    }
}

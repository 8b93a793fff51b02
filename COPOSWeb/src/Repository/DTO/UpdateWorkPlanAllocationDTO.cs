/*
 * Request payload that edits a work plan allocation's title, whole-number amount and optional due
 * date, tied to a report and optionally to a production plan.
 */
using System;

namespace COPOSWeb.Repository.DTO
{
    public class UpdateWorkPlanAllocationDTO
    {
        public int WorkPlanAllocationId { get; set; }
        public int? ProductionPlanId { get; set; }
        public int ReportId { get; set; }
        public string? Title { get; set; }
        public int Amount { get; set; }
        public DateTime? DueDate { get; set; }
    }
}

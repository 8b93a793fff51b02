/*
 * Copies a work plan allocation's id, report, title, whole-number amount and optional due date
 * from the entity. Whether this is the first allocation is not read from the entity but passed in
 * by the caller, so the caller decides which allocation gets the flag. The class declares only
 * this constructor, so an instance can only be built from an existing allocation.
 */
using System;

namespace COPOSWeb.Repository.DTO
{
    public class WorkPlanAllocationDTO
    {
        public WorkPlanAllocationDTO(WorkPlanAllocation allocation, bool isFirstAllocation)
        {
            Id = allocation.Id;
            ReportId = allocation.ReportId;
            Title = allocation.Title;
            Amount = allocation.Amount;
            DueDate = allocation.DueDate;
            IsFirstAllocation = isFirstAllocation;
        }
        public int Id { get; set; }
        public int ReportId { get; set; }
        public string? Title { get; set; }
        public int Amount { get; set; }
        public DateTime? DueDate { get; set; }
        public bool IsFirstAllocation { get; set; }
    }

}

/*
 * Copies a funding source's id, work type, name and date range into a transfer object.
 */
using System;

namespace COPOSWeb.Repository.DTO
{
    public class FundingSourceDTO
    {
        public int Id { get; set; }
        public int WorkTypeId { get; set; }
        public string? Name { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    
	    /// <summary>
	    /// The only constructor, so each instance needs a FundingSource; a null argument throws on
	    /// the first read.
	    /// </summary>
	    public FundingSourceDTO(FundingSource f)
	    {
		    Id = f.Id;
		    WorkTypeId = f.WorkTypeId;
		    Name = f.Name;
		    StartDate = f.StartDate;
		    EndDate = f.EndDate;
	    }
    }
}

/*
 * Holds initiative search filters and display options for a report. Text searches, optional ids
 * and a date range narrow the results, NumResults and PageNumber page them, and the Show flags
 * choose which extra fields appear.
 */
using System;

namespace COPOSWeb.Repository.DTO
{
    public class SearchInitiativesDTO
    {
        public string NameSearchString { get; set; }
        public string GoalSearchString { get; set; }
        public string ProblemSearchString { get; set; }
        public int? AgencyId { get; set; }
        public int? DomainId { get; set; }
        public int? PartnerTypeId { get; set; }
        public string PartnerNameSearchString { get; set; }
        public int? StatusId { get; set; }
        public int? StrategyTypeId { get; set; }
        public string StrategySearchText { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int ReportId { get; set; }
        /// <summary>
        /// NumResults is nullable but PageNumber is not, so an omitted PageNumber is 0.
        /// </summary>
        public int? NumResults { get; set; }
        public int PageNumber { get; set; }

        /// <summary>
        /// Each Show flag defaults to false when it is not supplied.
        /// </summary>
        public bool ShowGoal { get; set; }
        public bool ShowProblem { get; set; }
        public bool ShowDomain { get; set; }
        public bool ShowPartners { get; set; }
        public bool ShowStatus { get; set; }
        public bool ShowStartDate { get; set; }
        public bool ShowStrategies { get; set; }
    }
}

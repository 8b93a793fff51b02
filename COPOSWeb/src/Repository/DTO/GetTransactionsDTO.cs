/*
 * Query for transaction records by agency, optional user and date range, work types, page visits
 * flag and sort column and direction.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository.DTO
{
    public class GetTransactionsDTO
    {
        public int AgencyId { get; set; }
        public int? UserId { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public bool PageVisits { get; set; }
        /// <summary>
        /// Skip and Take give the paging window; both are plain ints and default to 0.
        /// </summary>
        public int Skip { get; set; }
        public int Take { get; set; }
        public string SortColumn { get; set; }
        public string SortDirection { get; set; }
        public List<int> WorkTypeIds { get; set; }
    }
}

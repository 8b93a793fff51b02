/*
 * Query for a questions and comments log, filtered by nullable work type ids and an optional date
 * range.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository.DTO
{
    public class GetQuestionsCommentsLogDTO
    {
        public List<int?> WorkTypes { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}

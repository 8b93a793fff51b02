/*
 * One dated history entry for a standard, recording whether it was required, met or awaiting
 * approval.
 */
using System;

namespace COPOSWeb.Repository.ViewModel.OsReport
{
    public class StandardHistoryViewModel
    {
        public DateTime HistoryDate { get; set; }
        public bool Required { get; set; }
        public bool StandardIsMet { get; set; }
        public bool AwaitingApproval { get; set; }
    }
}

/*
 * Pairs a list of standards with a list of transaction rows for a transaction log view.
 */
using COPOSWeb.Repository.DTO;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.OsReport
{
    public class OsTransactionLogViewModel
    {
        public List<StandardViewModel> Standards { get; set; }
        public List<OsTransactionViewModel> Transactions { get; set; }
    }
}

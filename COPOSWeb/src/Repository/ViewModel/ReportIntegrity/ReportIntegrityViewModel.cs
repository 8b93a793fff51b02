/*
 * Top-level report integrity model combining domain rows, an expenditure summary, other indicators
 * and miscellaneous rows.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.ReportIntegrity
{
    public class ReportIntegrityViewModel
    {
        public List<DomainViewModel> Domains { get; set; }
        public ExpenditureReportViewModel ExpenditureReport { get; set; }
        public List<OtherIndicatorViewModel> OtherIndicators { get; set; }
        public List<MiscRowViewModel> MiscRows { get; set; }
    }
}

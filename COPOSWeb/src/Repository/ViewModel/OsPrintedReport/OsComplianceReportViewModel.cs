/*
 * Carries a printed compliance report: header text, a decimal font multiplier, the report type,
 * category and agency rows, and separate private and public averages.
 */
using COPOSWeb.Enums;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.OsPrintedReport
{
    public class OsComplianceReportViewModel
    {
        public string ReportHeaderText { get; set; }
        public decimal FontMultiplier { get; set; }
        public OsComplianceReportType ReportType { get; set; }
        public List<OsComplianceCategoryViewModel> Categories { get; set; }
        public List<OsComplianceAgencyViewModel> Agencies { get; set; }
        public decimal PrivateAverage { get; set; }
        public decimal PublicAverage { get; set; }
    }
}

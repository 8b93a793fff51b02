/*
 * Summary expenditure figures held as whole-number ints, with a decimal percent difference.
 */
namespace COPOSWeb.Repository.ViewModel.ReportIntegrity
{
    public class ExpenditureReportViewModel
    {
        public int Allotment { get; set; }
        public int Discretionary { get; set; }
        public int Funds { get; set; }
        public int Spent { get; set; }
        public decimal PercentDifference { get; set; }
    }
}

/*
 * Builds four board report view models. Every method takes a decimal fontMultiplier, and only the
 * listing and the sign-in sheet take an agencyId.
 */
using COPOSWeb.Repository.ViewModel.BoardReport;

namespace COPOSWeb.Repository.Interface
{
    public interface IBoardReportService
    {
        BoardListingViewModel GetBoardListingViewModel(int agencyId, decimal fontMultiplier);
        BoardSignInSheetViewModel GetBoardSignInSheetViewModel(int agencyId, decimal fontMultiplier);
        AggregateBoardReportViewModel GetAggregateBoardReportViewModel(decimal fontMultiplier);
        BoardComplianceViewModel GetBoardComplianceViewModel(bool vacanciesOnly, decimal fontMultiplier);
    }
}

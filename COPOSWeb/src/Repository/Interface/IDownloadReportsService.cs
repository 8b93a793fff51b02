/*
 * Builds the download-reports view model; reportId and agencyId are optional and workTypeId is
 * required.
 */
using COPOSWeb.Repository.ViewModel.DownloadReports;

namespace COPOSWeb.Repository.Interface
{
    public interface IDownloadReportsService
    {
        DownloadReportsViewModel GetDownloadReportsViewModel(int? reportId, int? agencyId, int workTypeId, User user);
    }
}

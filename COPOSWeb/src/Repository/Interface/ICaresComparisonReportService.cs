/*
 * Reads and saves a report's Cares question mapping, and downloads the Cares comparison reports
 * archive as a FileStream; saving returns a bool.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.CaresQuestionMapping;

namespace COPOSWeb.Repository.Interface
{
    public interface ICaresComparisonReportService
    {
        CaresQuestionMappingViewModel GetCaresQuestionMappingViewModel(int reportId, Guid userLoginGuid);
        bool SaveCaresQuestionMapping(SaveCaresQuestionMappingDTO saveCaresQuestionMapping, Guid userLoginGuid);
        FileStream DownloadCaresComparisonReportsArchive(int reportId, Guid userLoginGuid);
    }
}

/*
 * Searches initiatives with one criteria DTO and returns the results either as a view model or as
 * an Excel file.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.SearchInitiatives;

namespace COPOSWeb.Repository.Interface;

public interface ISearchInitiativesService
{
    public SearchInitiativesViewModel GetSearchInitiativesViewModel(Guid userLoginGuid);
    public SearchInitiativesResultsViewModel GetSearchInitiativesResults(SearchInitiativesDTO searchInitiatives, Guid userLoginGuid);
    /// <summary>
    /// Takes the same search DTO as the results call so the spreadsheet matches the on-screen
    /// search, and returns a FileStream the consumer disposes.
    /// </summary>
    public FileStream DownloadExcelFile(SearchInitiativesDTO searchInitiatives, Guid userLoginGuid);
}

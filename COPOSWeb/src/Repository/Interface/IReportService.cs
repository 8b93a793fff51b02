/*
 * Backs report selection and editing: listing reports for an agency, section modification dates,
 * saving report details and toggling an admin lock. It also runs several content updates on a
 * report and looks up or stores the work type id. SaveReport takes a User and returns an API
 * response model. GetWorkTypeId takes only a report id.
 */
using COPOSWeb.Repository.ApiResponseModels;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.EditReportDetails;
using COPOSWeb.Repository.ViewModel.ReportSelection;
using COPOSWeb.Repository.ViewModel.SectionModificationDates;

namespace COPOSWeb.Repository.Interface;

public interface IReportService
{
    public ReportSelectionViewModel GetReportSelectionViewModel(int? agencyId, Guid userLoginGuid);
    public SectionModificationDatesViewModel GetSectionModificationDates(GetSectionModificationDatesDTO getSectionModificationDates, Guid userLoginGuid);
    public EditReportDetailsViewModel GetEditReportDetailsViewModel(Guid userLoginGuid);
    /// <summary>
    /// Returns an API response model rather than a view model.
    /// </summary>
    public SaveReportResponse SaveReport(ReportDTO report, User user);
    public void ToggleReportAdminLock(int reportId, Guid userLoginGuid);
    /// <summary>
    /// This member and the three after it return nothing, so their only effect is the change they
    /// make.
    /// </summary>
    public void UpdateMilitaryStatusQuestions(int reportId, Guid userLoginGuid);
    public void InsertNewUserAgreementDate(Guid userLoginGuid);
    public void UpdateHelpLinks(Guid userLoginGuid);
    public void InsertNewAdditionalIndicatorQuestions(int reportId, Guid userLoginGuid);
    /// <summary>
    /// The result is nullable, so callers have to handle a report for which no work type id comes
    /// back.
    /// </summary>
    public int? GetWorkTypeId(int reportId);
    /// <summary>
    /// Stores the work type id against the caller's login, keyed by the Guid.
    /// </summary>
    public void SetSessionWorkTypeId(int workTypeId, Guid userLoginGuid);

}

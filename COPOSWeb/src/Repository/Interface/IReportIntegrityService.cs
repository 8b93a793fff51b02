/*
 * Builds the report integrity view from a request DTO and updates a status report note, returning
 * a bool result.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.ReportIntegrity;

namespace COPOSWeb.Repository.Interface;

public interface IReportIntegrityService
{
    public ReportIntegrityViewModel GetReportIntegrityViewModel(GetReportIntegrityDTO getReportIntegrity, Guid userLoginGuid);
    public bool UpdateStatusReportNote(UpdateStatusReportNoteDTO updateStatusReportNote, Guid userLoginGuid);
}

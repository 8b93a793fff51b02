/*
 * Runs the override workflow on a report for an agency. An override can be started, discarded,
 * justified, reverted change by change and submitted, directly or to the executive director. On
 * the review side it can be approved or sent back with itemized notes and returned to the agency.
 * Agency-side members return OverrideViewModel and review members return ReviewOverrideViewModel.
 * The send-back report can be downloaded or emailed.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.Override;
using System.Collections.Generic;

namespace COPOSWeb.Repository.Interface;

public interface IOverrideService
{
    /// <summary>
    /// Only this builder takes forSysAdminView, which selects the system-administrator form of the
    /// same view model.
    /// </summary>
    public OverrideViewModel GetOverrideViewModel(int? agencyId, int reportId, bool forSysAdminView, Guid userLoginGuid);
    public OverrideViewModel StartOverride(int? agencyId, int reportId, Guid userLoginGuid);
    public OverrideViewModel DiscardOverride(int? agencyId, int reportId, Guid userLoginGuid);
    public OverrideViewModel SubmitOverride(int? agencyId, int reportId, Guid userLoginGuid);
    public OverrideViewModel SubmitOverrideToExecutiveDirector(int? agencyId, int reportId, Guid userLoginGuid);
    public void SaveOverrideJustification(int? agencyId, int reportId, string justification, Guid userLoginGuid);
    /// <summary>
    /// Takes a list of changes to revert, so several overridden answers can be restored in one
    /// call.
    /// </summary>
    public OverrideViewModel RevertChanges(int? agencyId, int reportId, List<RevertOverrideChangeDTO> revertOverrideChangeDTOs, Guid userLoginGuid);
    public ReviewOverrideViewModel GetReviewOverrideViewModel(int? agencyId, int reportId, Guid userLoginGuid);
    public ReviewOverrideViewModel ApproveOverride(ApproveOverrideDTO approveOverride, Guid userLoginGuid);
    public ReviewOverrideViewModel SendBackOverride(SendBackOverrideDTO sendBackOverride, Guid userLoginGuid);
    public ApprovedOverridesViewModel GetApprovedOverridesViewModel(int? agencyId, int reportId, Guid userLoginGuid);
    public void SaveSendBackJustification(int? agencyId, int reportId, string justification, Guid userLoginGuid);
    /// <summary>
    /// Returns a string rather than a view model, as SaveSendBackItemMelbenexNote does.
    /// </summary>
    public string AddSendBackItem(AddSendBackItemDTO addSendBackItem, Guid userLoginGuid);
    public OverrideViewModel RemoveSendBackItem(RemoveSendBackItemDTO removeSendBackItem, Guid userLoginGuid);
    public string SaveSendBackItemMelbenexNote(SaveSendBackItemMelbenexNoteDTO saveSendBackItemMelbenexNote, Guid userLoginGuid);
    public OverrideViewModel SendToAgencyForReview(int? agencyId, int reportId, Guid userLoginGuid);
    /// <summary>
    /// Returns an open FileStream; whoever consumes it has to dispose it to release the file.
    /// </summary>
    public FileStream DownloadSendBackReport(int reportId, Guid userLoginGuid);
    public void EmailSendBackReport(int reportId, Guid userLoginGuid);
}

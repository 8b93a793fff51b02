/*
 * Carries one agency's override of a report: state flags, approval details, the logged-in user's
 * roles, Can permission flags, messages and justifications, changed items, history changes,
 * failure reasons and agency lists split by incomplete and complete send-backs. OverrideId is a
 * nullable int, so the model can be built without an override id.
 */
using COPOSWeb.Repository.DTO;
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.Override
{
    public class OverrideViewModel
    {
        public int? OverrideId { get; set; }
        public string ReportName { get; set; }
        public int AgencyId { get; set; }
        public bool HasActiveOverride { get; set; }
        public bool HasPendingOverride { get; set; }
        public bool IsApproved { get; set; }
        public DateTime? ApprovalDate { get; set; }
        public string ApprovedBy { get; set; }
        public bool LoggedInUserIsSystemAdmin { get; set; }
        public bool LoggedInUserIsExecutiveDirector { get; set; }
        public bool LoggedInUserIsLocalAdmin { get; set; }
        public bool ReportSubmissionDelegation { get; set; }
        public string LoggedInUserName { get; set; }
        public string AgencyName { get; set; }
        /// <summary>
        /// The four Can flags are plain values set by whoever builds the model; nothing here
        /// derives them from the role flags above.
        /// </summary>
        public bool CanStartOverride { get; set; }
        public bool CanSubmitOverride { get; set; }
        public bool CanSubmitOverrideToExecutiveDirector { get; set; }
        public bool CanDiscardOverride { get; set; }
        public string NextSteps { get; set; }
        public string OverrideMessage { get; set; }
        public string OverrideJustification { get; set; }
        public List<string> QuartersToSubmit { get; set; }
        public List<OverrideItemViewModel> Items { get; set; }
        public List<OverrideHistoryChangeViewModel> HistoryChanges { get; set; }
        /// <summary>
        /// Null until assigned, like every list in this class.
        /// </summary>
        public List<string> OverrideSubmissionFailedReasons { get; set; }
        public List<AgencyDTO> AgenciesWithIncompleteSendBacks { get; set; }
        public List<AgencyDTO> AgenciesWithCompleteSendBacks { get; set; }
        public bool SubmitToAgencyAvailable { get; set; }
        public string SendBackJustification { get; set; }
    }
}

/*
 * Carries what one standard's detail view shows: identity and ordering, texts, the compliance
 * answer and approval state, expiration data, the logged-in user's roles, documentation groups and
 * documents, notes, help text, history entries and 24-month met counts. Nullable dates and day
 * counts let a standard have no answer date, no expiration date or no day count. Every list
 * property starts null, so code reading Documents, Notes, Histories, the documentation groups or
 * the alert month list must assign or check them first.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.OsReport
{
    public class StandardViewModel
    {
        public int StandardId { get; set; }
        public int CategoryOrder { get; set; }
        public int StandardOrder { get; set; }
        public int AgencyId { get; set; }
        public bool IsAnnualReportStandard { get; set; }
        public string StandardText { get; set; }
        public string FullStandardText { get; set; }
        public string StandardShortText { get; set; }
        public bool Required { get; set; }
        public bool StandardIsMet { get; set; }
        public bool MetAnswer { get; set; }
        /// <summary>
        /// A null date and a separate error message string let the view hold an empty or rejected
        /// answer date alongside the text explaining it.
        /// </summary>
        public DateTime? DateOfComplianceAnswer { get; set; }
        public string DateOfComplianceErrorMessage { get; set; }
        public string ApprovalInitials { get; set; }
        public bool Approved { get; set; }
        public bool AwaitingApproval { get; set; } = false;
        public bool HasDocumentation { get; set; }
        public bool ApproveButtonEnabled { get; set; }
        public bool Expires { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public int? DaysUntilExpiration { get; set; }
        public bool IsExpired { get; set; }
        public int? NoDays { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime? LastModifiedOn { get; set; }
        public bool LoggedInUserIsSystemAdmin { get; set; }
        public bool LoggedInUserIsExecutiveDirector { get; set; }
        public bool OsApprovalDelegation { get; set; }
        public bool ShowReviewSentSuccess { get; set; } = false;
        public string AgencyName { get; set; }
        public bool AgencyHasActiveExecutiveDirector { get; set; }
        public bool Readonly { get; set; }
        public List<DocumentationTypeGroupViewModel> DocumentationTypeGroups { get; set; }
        public bool DocumentationTypesValid { get; set; }
        /// <summary>
        /// Holds integer ids of documentation types, matching DocumentationTypeId in the groups;
        /// null until assigned.
        /// </summary>
        public List<int> InvalidDocumentationTypes { get; set; }
        public List<StandardDocumentViewModel> Documents { get; set; }
        public int DocumentReferenceMaxLength { get; set; }
        public bool NotesEnabled { get; set; }
        public List<StandardNoteViewModel> Notes { get; set; }
        public string HelpText { get; set; }
        public List<StandardHistoryViewModel> Histories { get; set; }
        public List<int> OsAlertTimeFrameMonths { get; set; }
        /// <summary>
        /// Both 24-month counters start at zero, the same value an int takes by default.
        /// </summary>
        public int MetPast24Months { get; set; } = 0;
        public int NotMetPast24Months { get; set; } = 0;
    }
}

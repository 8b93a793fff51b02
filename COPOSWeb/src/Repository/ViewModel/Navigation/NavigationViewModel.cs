using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.Navigation
{
    /// <summary>
    /// Admin page state; AdminChangesLocked blocks admin edits for ReportYear.
    /// </summary>
    public class AdminViewModel
    {
        public bool LoggedInUserHasPromotedRoles { get; set; }

        public bool AdminChangesLocked { get; set; }

        public int ReportYear { get; set; }

        /// <summary>
        /// The production plan of a WAP report, which its review links carry; null for CSBG.
        /// </summary>
        public int? ProductionPlanId { get; set; }
    }

    public class NavigationMainLinkViewModel
    {
        public string Text { get; set; }

        public string Url { get; set; }

        /// <summary>
        /// Marks the link for the current page so it can be highlighted.
        /// </summary>
        public bool IsSelected { get; set; }

        public string Tooltip { get; set; }
    }

    public class NavigationSubLinkViewModel
    {
        public string Text { get; set; }

        public string Url { get; set; }

        public string Tooltip { get; set; }

        /// <summary>
        /// False when the linked page is not valid yet, so it can be shown differently.
        /// </summary>
        public bool IsValid { get; set; }

        public bool IsSelected { get; set; }
    }

    /// <summary>
    /// A titled group of sub-links in the side navigation.
    /// </summary>
    public class NavigationTreeViewModel
    {
        public string Text { get; set; }

        /// <summary>
        /// Text shown in place of the links when Links is empty.
        /// </summary>
        public string EmptyText { get; set; }

        public string Tooltip { get; set; }

        public List<NavigationSubLinkViewModel> Links { get; set; }
    }

    public class NavigationViewModel
    {
        // The user's name  
        public string UserFullName { get; set; }

        // The name of the report
        public string ReportName { get; set; }

        // Value representing whether the admin has locked changes to the logged in user's agency
        public bool? AdminLock { get; set; }

        // The name of the agency
        public string AgencyName { get; set; }

        // Value reprsenting whether the logged in user is masquerading as another user.
        public bool IsMasquerading { get; set; }

        // Value representing whether to show a message that the logged in user doesn't have any report permissions.
        public bool ShowNoReportPermissionsMessage { get; set; }

        // The main links
        public List<NavigationMainLinkViewModel> MainLinks { get; set; }

        // The navigation trees
        public List<NavigationTreeViewModel> Trees { get; set; }
    }
}

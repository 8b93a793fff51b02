/*
 * Builds the layout's navigation model, the administration page's model and the user's saved
 * bookmark. GetNavigationViewModel picks the agency and builds the main links by user type. It
 * then appends the report-part trees, the work plan tree and the organization tree, each read from
 * the shared context. Every link is marked selected by comparing its path with the current URL. A
 * sub-link's IsValid marks a completed section or step. Disposing the service disposes its
 * context.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.Navigation;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.NavigationService
{
    /// <summary>
    /// The side menu: the pages every user has, then the selected report's pages for the agency
    /// shown (the user's own, or the one an administrator masquerades as).
    /// </summary>
    public class NavigationService : INavigationService, IDisposable
    {
        private readonly COPOSWebContext _context;

        public NavigationService(COPOSWebContext context)
        {
            _context = context;
        }

        public void Dispose()
        {
            _context.Dispose();
        }

        private User _GetLoggedInUser(Guid userLoginGuid)
        {
            var loggedInUser = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            // Throws rather than returning null, so callers need no null checks.
            if (loggedInUser == null) throw new Exception("User Not Found");
            return loggedInUser;
        }

        /// <summary>
        /// The current URL is a path; a link is selected when its path is that one.
        /// </summary>
        private static bool _IsSelected(string url, string currentUrl) =>
            !string.IsNullOrEmpty(currentUrl) && string.Equals(url.Split('?')[0], currentUrl.Split('?')[0].TrimEnd('/'), StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Query strings are dropped from both sides and a trailing slash from the current URL
        /// only, so on /auth/reportsection/ every link to /Auth/ReportSection?sectionId=… is
        /// selected at once.
        /// </summary>
        private static NavigationSubLinkViewModel _SubLink(string text, string url, string tooltip, bool isValid, string currentUrl) =>
            new() { Text = text, Url = url, Tooltip = tooltip, IsValid = isValid, IsSelected = _IsSelected(url, currentUrl) };

        /// <summary>
        /// Null without a signed-in user. Only system administrators and aggregate read-only users
        /// see an agency other than their own.
        /// </summary>
        public NavigationViewModel GetNavigationViewModel(int? reportId, int? agencyId, string currentUrl, User user)
        {
            // A null user gets no model, and the layout has nothing to draw.
            if (user == null) return null;
            bool seesAllAgencies = user.IsUserType(UserTypeEnum.SystemAdministrator) || user.IsUserType(UserTypeEnum.AggregateReadonly);
            // The requested agency is used only when it is above 0 and the user may see all
            // agencies. An administrator asking for 7 gets 7, while a plain user asking for 7, or
            // anyone passing null or 0, gets their own agency.
            int id = agencyId is > 0 && seesAllAgencies ? agencyId.Value : user.AgencyId;
            // Single throws when the chosen agency does not exist.
            var agency = _context.Agencies.Single(a => a.AgencyId == id);
            // An unknown report id gives null, the same as passing no report.
            var report = reportId == null ? null : _context.Reports.SingleOrDefault(r => r.ReportId == reportId);

            // The main links keep this order. Alerts is left out for aggregate read-only users,
            // and Administration is shown only to system administrators.
            var mainLinks = new List<(string Text, string Url, string Tooltip)> { ("Dashboard", "/Auth/Dashboard", "Your dashboard") };
            if (!user.IsUserType(UserTypeEnum.AggregateReadonly))
                mainLinks.Add(("Alerts", "/Admin/Alerts", "Alerts waiting to be worked"));
            mainLinks.Add(("Select Reporting Period", "/Auth/SelectReportingPeriod", "Choose another report"));
            if (user.IsUserType(UserTypeEnum.SystemAdministrator))
                mainLinks.Add(("Administration", "/Admin/Admin", "Administration pages"));
            mainLinks.Add(("Log Out", "/Public/Logout", "End your session"));

            // Masquerading is true whenever the chosen agency differs from the user's own, which
            // only the two all-agency user types can reach.
            var model = new NavigationViewModel
            {
                UserFullName = user.GetFullName(),
                ReportName = report?.Name ?? "",
                AdminLock = report?.AdminLock,
                AgencyName = agency.AgencyName,
                IsMasquerading = agency.AgencyId != user.AgencyId,
                MainLinks = mainLinks.Select(l => new NavigationMainLinkViewModel { Text = l.Text, Url = l.Url, Tooltip = l.Tooltip, IsSelected = _IsSelected(l.Url, currentUrl) }).ToList(),
                Trees = new List<NavigationTreeViewModel>(),
            };
            // Without a report, the model has the main links and an empty tree list.
            if (report == null) return model;

            // Only CSBG reports get part trees. For other work types,
            // ShowNoReportPermissionsMessage stays at its default.
            if (report.WorkTypeId == (int)WorkTypeEnum.CSBG)
            {
                model.Trees.AddRange(_GetReportTrees(report, agency, user, currentUrl, out bool noReportPermissions));
                model.ShowNoReportPermissionsMessage = noReportPermissions;
            }
            // Every user type other than User sees the work plan tree. A User sees it only with
            // work plan read or write access.
            if (!user.IsUserType(UserTypeEnum.User) || user.WorkPlanReadAccess == true || user.WorkPlanWriteAccess == true)
                model.Trees.Add(_GetWorkPlanTree(report, agency, currentUrl));
            // The organization tree is added for every report and always comes last.
            model.Trees.Add(_GetOrganizationTree(report, user, seesAllAgencies, currentUrl));
            return model;
        }

        /// <summary>
        /// A tree per part of the report with a link per section, valid once the agency completed
        /// it. A User sees only the parts it may read.
        /// </summary>
        private List<NavigationTreeViewModel> _GetReportTrees(Report report, Agency agency, User user, string currentUrl, out bool noReportPermissions)
        {
            // Parts come with their sections, in LinkOrder.
            var parts = _context.Parts.Include(p => p.Sections).Where(p => p.ReportId == report.ReportId).OrderBy(p => p.LinkOrder).ToList();
            if (user.IsUserType(UserTypeEnum.User))
            {
                // A permission counts when NoAccess is not true and either read or write access is
                // true; write access alone also makes a part readable.
                var readableParts = _context.UserPermissions.Where(p => p.UserId == user.UserId && p.NoAccess != true && (p.ReadAccess == true || p.WriteAccess == true))
                    .Select(p => p.PartId).ToList();
                parts = parts.Where(p => readableParts.Contains(p.PartId)).ToList();
            }
            // This is true only when filtering left no parts but the report has some. A report
            // with no parts at all sets no message.
            noReportPermissions = !parts.Any() && _context.Parts.Any(p => p.ReportId == report.ReportId);

            var sectionIds = parts.SelectMany(p => p.Sections).Select(s => s.SectionId).ToList();
            // Only completion rows for the shown agency and the listed sections are read. A
            // section's link is valid when its id is among them.
            var completed = _context.SectionCompleteds.Where(c => c.AgencyId == agency.AgencyId && sectionIds.Contains(c.SectionId)).Select(c => c.SectionId).ToList();
            return parts.Select(p => new NavigationTreeViewModel
            {
                Text = p.LinkName ?? p.Ptext,
                Tooltip = p.Ptext,
                EmptyText = "This part has no sections.",
                // A part without sections holds the agency's initiatives.
                Links = p.Sections.Any() ? p.Sections.OrderBy(s => s.Sorder).Select(s => _SubLink(s.LinkName ?? s.Sname, $"/Auth/ReportSection?sectionId={s.SectionId}",
                    s.Stext, completed.Contains(s.SectionId), currentUrl)).ToList()
                    : [_SubLink("Initiatives", $"/Auth/ReportSection?partId={p.PartId}", "The agency's initiative reports", true, currentUrl)],
            }).ToList();
        }

        /// <summary>
        /// The CSBG work plan's sections, each valid once complete, or the WAP work plan's pages;
        /// both once an allocation of the report has been released to the agencies.
        /// </summary>
        private NavigationTreeViewModel _GetWorkPlanTree(Report report, Agency agency, string currentUrl)
        {
            // The tree is returned with no links until an allocation is released. The layout then
            // shows EmptyText.
            var tree = new NavigationTreeViewModel { Text = "Work Plan", Tooltip = "The work plan of " + report.Name, EmptyText = "The work plan is not available yet.", Links = new List<NavigationSubLinkViewModel>() };
            if (!_context.WorkPlanAllocations.Any(a => a.ReportId == report.ReportId && a.ReleasedToAgencies == true)) return tree;

            // The submission with the highest Id is taken as the agency's current one; null when
            // none exists.
            var submission = _context.WorkPlanSubmissions.Where(s => s.AgencyId == agency.AgencyId && s.ReportId == report.ReportId).OrderByDescending(s => s.Id).FirstOrDefault();
            // For CSBG, the status link is valid once the submission is Submitted or Processed.
            // For any other work type it is always valid.
            tree.Links.Add(_SubLink("Work Plan Status", "/Auth/WorkPlanStatus", "Status and submission of the work plan",
                submission?.Status is (int)WorkPlanStatus.Submitted or (int)WorkPlanStatus.Processed || report.WorkTypeId != (int)WorkTypeEnum.CSBG, currentUrl));
            if (report.WorkTypeId == (int)WorkTypeEnum.CSBG)
            {
                // With no submission, all four CSBG links are invalid, because each flag is
                // compared with true.
                tree.Links.Add(_SubLink("Community Action Plan", "/Auth/CommunityActionPlan", "", submission?.CommunityActionPlanComplete == true, currentUrl));
                tree.Links.Add(_SubLink("Budget", "/Auth/Budget", "", submission?.BudgetComplete == true, currentUrl));
                tree.Links.Add(_SubLink("Enrollment Goals", "/Auth/EnrollmentGoals", "", submission?.EnrollmentGoalsComplete == true, currentUrl));
                tree.Links.Add(_SubLink("Subcontractors", "/Auth/Subcontractors", "", submission?.SubContractorsComplete == true, currentUrl));
            }
            return tree;
        }

        /// <summary>
        /// The organisation record for those its service lets edit it (not executive directors or
        /// aggregate readers), users for administrators, initiatives with the CSBG report.
        /// </summary>
        private NavigationTreeViewModel _GetOrganizationTree(Report report, User user, bool seesAllAgencies, string currentUrl)
        {
            var links = new List<NavigationSubLinkViewModel>();
            // Executive directors and aggregate read-only users do not get the record link.
            if (!user.IsUserType(UserTypeEnum.ExecutiveDirector) && !user.IsUserType(UserTypeEnum.AggregateReadonly))
                links.Add(_SubLink("Organization Record", "/Auth/OrganizationManagement", "Agency details, board seats, counties and logo", true, currentUrl));
            // User Management is gated by HasHigherPermissionsThan against the User type.
            if (user.HasHigherPermissionsThan(UserTypeEnum.User))
                links.Add(_SubLink("User Management", "/Auth/UserManagement", "Users of the agency and access requests", true, currentUrl));
            if (report.WorkTypeId == (int)WorkTypeEnum.CSBG)
            {
                links.Add(_SubLink("Report Submission", "/Auth/ReportSubmission", "Status and submission of the quarter", true, currentUrl));
                // Only system administrators and aggregate read-only users get the all-agency data
                // wheel.
                if (seesAllAgencies)
                    links.Add(_SubLink("Agency Data Wheel", "/Auth/AgencyDataWheel", "Every agency's expenditures and outcomes as a spreadsheet", true, currentUrl));
                links.Add(_SubLink("Board and Key Staff", "/Auth/BoardAndKeyStaffManagement", "Board members, key staff and subcontractors", true, currentUrl));
                links.Add(_SubLink("Status Report", "/Auth/StatusReport", "Integrity of the report's answers", true, currentUrl));
                links.Add(_SubLink("Report Override", "/Auth/ReportOverride", "Change the answers of a submitted quarter", true, currentUrl));
                links.Add(_SubLink("Manage Initiatives", "/Auth/InitiativeManagement", "The agency's community initiatives", true, currentUrl));
                links.Add(_SubLink("Search Initiatives", "/Auth/SearchInitiatives", "Search the initiatives of the reports", true, currentUrl));
                links.Add(_SubLink("Organizational Standards", "/Auth/OrganizationalStandards", "The agency's organizational standards", true, currentUrl));
            }
            else
            {
                // Non-CSBG reports get these two links instead of the CSBG ones.
                links.Add(_SubLink("Vehicles and Equipment", "/Auth/VehicleEquipmentManagement", "Inventory and disposal requests", true, currentUrl));
                links.Add(_SubLink("Quality Control Inspectors", "/Auth/QualityControlInspectors", "", true, currentUrl));
            }
            links.Add(_SubLink("Download Reports", "/Auth/DownloadReports", "Printable reports", true, currentUrl));
            // WAP reports carry the report's production plan id in the URL. With no plan, the null
            // interpolates as empty, giving "?productionPlanId=".
            if (report.AllowDiscretionaryRequests == true)
                links.Add(_SubLink("Discretionary Requests", "/Auth/ManageDiscretionaryRequests" + (report.WorkTypeId == (int)WorkTypeEnum.WAP ? $"?productionPlanId={_GetProductionPlanId(report.ReportId)}" : ""), "Requests for additional funding", true, currentUrl));
            return new NavigationTreeViewModel { Text = "Organization", Tooltip = "", EmptyText = "", Links = links };
        }

        public AdminViewModel GetAdminViewModel(int reportId, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            // Only system administrators may open this page. Single also throws when the report
            // does not exist.
            if (!user.IsUserType(UserTypeEnum.SystemAdministrator)) throw new Exception("Invalid Permissions");
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            // ReportYear is 0 when the report has no StartDate. The production plan id is the
            // lowest-Id plan of the report, cast to int? so that none gives null rather than 0.
            return new AdminViewModel
            {
                LoggedInUserHasPromotedRoles = user.IsPromotedAdmin(),
                AdminChangesLocked = report.AdminLock == true,
                ReportYear = report.StartDate?.Year ?? 0,
                ProductionPlanId = _GetProductionPlanId(reportId),
            };
        }

        /// <summary>
        /// The (first) production plan of a WAP report; null for a report without one.
        /// </summary>
        private int? _GetProductionPlanId(int reportId) =>
            _context.ProductionPlans.Where(p => p.ReportId == reportId).OrderBy(p => p.Id).Select(p => (int?)p.Id).FirstOrDefault();

        /// <summary>
        /// The page to come back to after signing in again: one bookmark a user, kept for a day.
        /// </summary>
        public void SaveUserBookmark(SaveUserBookmarkDTO saveUserBookmark, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            // Removing the old bookmarks and adding the new one are both committed by the single
            // SaveChanges below, so a user keeps at most one bookmark.
            _context.UserBookmarks.RemoveRange(_context.UserBookmarks.Where(b => b.UserId == user.UserId));
            // TimeoutDate uses local server time, one day from now.
            _context.UserBookmarks.Add(new UserBookmark
            {
                UserId = user.UserId,
                ReportId = saveUserBookmark.ReportId,
                MasqueradeAgencyId = saveUserBookmark.MasqueradeAgencyId,
                Url = saveUserBookmark.Url,
                TimeoutDate = DateTime.Now.AddDays(1),
            });
            _context.SaveChanges();
        }

        public void DeleteUserBookmarks(Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            // A user with no bookmarks removes nothing, and the save has no changes to write.
            _context.UserBookmarks.RemoveRange(_context.UserBookmarks.Where(b => b.UserId == user.UserId));
            _context.SaveChanges();
        }
    }
}

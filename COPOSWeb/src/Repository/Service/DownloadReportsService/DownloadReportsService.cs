/*
 * Builds the download menus for one agency's reports of a work type, with links that all point at
 * /Auth/PrintReport. GetDownloadReportsViewModel first picks the agency and works out four
 * permission flags from the user type and permission rows. It then loads every report, part,
 * initiative, work plan, production plan and discretionary request in a few queries, and walks the
 * reports newest first. For each report it adds the report menu, then any plan menus through
 * _AddPlanMenus, then an initiatives menu. The standards and board menus always come last; without
 * report access they are the only menus added.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.DownloadReports;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.DownloadReportsService
{
    /// <summary>
    /// The reports of a work type that a user may download, each as a menu of the full report,
    /// the blank report and its parts, all printed by /Auth/PrintReport; initiatives get a
    /// Module 3 menu of their own. Plain users reach only the parts their permissions open.
    /// </summary>
    public class DownloadReportsService : IDownloadReportsService
    {
        private readonly COPOSWebContext _context;

        public DownloadReportsService(COPOSWebContext context)
        {
            _context = context;
        }

        public DownloadReportsViewModel GetDownloadReportsViewModel(int? reportId, int? agencyId, int workTypeId, User user)
        {
            var isAdmin = user.IsUserType(UserTypeEnum.SystemAdministrator) || user.IsUserType(UserTypeEnum.AggregateReadonly);
            // Only system administrators and aggregate read-only users may pick another agency.
            // For example, an administrator passing agencyId 5 gets agency 5, while any other user
            // passing 5 still gets their own agency.
            var chosenAgencyId = isAdmin && agencyId != null ? agencyId.Value : user.AgencyId;
            // Single throws when the chosen agency id matches no row.
            var agency = _context.Agencies.Single(a => a.AgencyId == chosenAgencyId);
            // Only plain users are limited by permissions; every other user type gets all four
            // flags set to true.
            var isPlainUser = user.IsUserType(UserTypeEnum.User);
            // These rows are loaded for any user type but only limit plain users: report access
            // needs at least one part not marked NoAccess with read or write access.
            var partPermissions = _context.UserPermissions.Where(p => p.UserId == user.UserId).ToList();
            var model = new DownloadReportsViewModel
            {
                Menus = [],
                ReportPermissions = !isPlainUser || partPermissions.Any(p => p.NoAccess != true && (p.ReadAccess == true || p.WriteAccess == true)),
                OsPermissions = !isPlainUser || _context.OsPermissions.Any(p => p.UserId == user.UserId && p.ReadAccess),
                BoardPermissions = !isPlainUser,
                WorkPlanPermissions = !isPlainUser || user.WorkPlanReadAccess == true
            };
            model.NoPermissions = !(model.ReportPermissions || model.OsPermissions || model.BoardPermissions || model.WorkPlanPermissions);
            // Without report access, the standards and board menus are the only ones the model
            // gets, and they are added before returning.
            if (!model.ReportPermissions) _AddStandardsAndBoardMenus(model, agency, isAdmin);
            if (model.NoPermissions || !model.ReportPermissions) return model;

            // The first Where runs in the database, newest report first. IsReportingEntity runs in
            // memory after ToList, so non-admins see only reports their agency reports on. A
            // reportId narrows the list to that one report.
            var reports = _context.Reports.Where(r => r.WorkTypeId == workTypeId && (reportId == null || r.ReportId == reportId)).OrderByDescending(r => r.StartDate).ToList()
                .Where(r => isAdmin || agency.IsReportingEntity(r.ReportId)).ToList();
            var reportIds = reports.Select(r => r.ReportId).ToList();
            // Parts of all the chosen reports come in one query, sorted by LinkOrder, so each
            // report's part items follow that order.
            var parts = _context.Parts.Where(p => reportIds.Contains((int)p.ReportId)).OrderBy(p => p.LinkOrder).ToList();
            // The agency's initiatives that are not disposed, sorted by name; the same list is
            // offered again under every report.
            var initiatives = _context.M3CommunityLevelInitiatives.Where(i => i.AgencyId == agency.AgencyId && i.Disposed != 1).OrderBy(i => i.InitiativeName).ToList();
            var shortName = agency.GetShortName(workTypeId);
            // Only reports whose work plan for this agency has moved past NotStarted get a work
            // plan menu.
            var workPlanReportIds = _context.WorkPlanSubmissions.Where(s => s.AgencyId == agency.AgencyId && reportIds.Contains((int)s.ReportId) && s.Status != (int)WorkPlanStatus.NotStarted).Select(s => s.ReportId).ToList();
            var productionPlans = _context.ProductionPlans.Where(p => reportIds.Contains(p.ReportId)).OrderBy(p => p.Id).ToList();
            var discretionaryRequests = _context.DiscretionaryRequests.Where(d => d.AgencyId == agency.AgencyId && reportIds.Contains(d.ReportId) && !d.Disposed && d.ForQuestionnaireOnly != true).OrderBy(d => d.Id).ToList();
            foreach (var report in reports)
            {
                // Item captures this report's url and the agency short name. Its filename joins
                // short name, report name and suffix, then trims. For example, short name "ABC"
                // and report "2023" give "ABC 2023.pdf" for the full report and "ABC 2023
                // Blank.pdf" for the blank one, because Trim removes the trailing space left by an
                // empty suffix.
                var url = $"/Auth/PrintReport?reportId={report.ReportId}&agencyId={agency.AgencyId}";
                DownloadReportsMenuItemViewModel Item(string name, string description, string query, string filename) => new()
                {
                    Name = name, Description = description, ReportId = report.ReportId, OptionsListElementName = $"report{report.ReportId}Options",
                    CanBeGeneratedViaUrl = true, Url = url + query, Filename = $"{shortName} {report.Name} {filename}".Trim() + ".pdf"
                };
                var menu = new DownloadReportsMenuViewModel { Name = report.Name ?? "", MenuItems = [] };
                var full = Item("Full Report", "Every part of the report with the agency's answers.", "", "");
                full.FullReport = true;
                menu.MenuItems.Add(full);
                var blank = Item("Blank Report", "Every part of the report without answers.", "&blank=true", "Blank");
                blank.BlankReport = true;
                menu.MenuItems.Add(blank);
                // The aggregate item is offered only to system administrators, not to aggregate
                // read-only users. Its Url replaces the chosen agency with the user's own agency
                // id.
                if (user.IsUserType(UserTypeEnum.SystemAdministrator))
                {
                    var aggregate = Item("Full Aggregate Report", "Every part of the report with all reporting agencies' answers added up.", "", "Aggregate");
                    aggregate.Url = $"/Auth/PrintReport?reportId={report.ReportId}&agencyId={user.AgencyId}";
                    aggregate.IsFullAggregateReport = true;
                    menu.MenuItems.Add(aggregate);
                }
                foreach (var part in parts.Where(p => p.ReportId == report.ReportId))
                {
                    var item = Item(part.Ptext ?? "", $"{part.LinkName} of the report.", $"&partId={part.PartId}", part.LinkName ?? "");
                    item.PartId = part.PartId;
                    // SingleOrDefault expects at most one permission row per part for this user; a
                    // second row for the same part would throw.
                    var permission = partPermissions.SingleOrDefault(p => p.PartId == part.PartId);
                    // A plain user without read or write access on the part still sees the item,
                    // but with no link, no filename and email disabled. Other user types get every
                    // part.
                    if (isPlainUser && (permission == null || permission.NoAccess == true || (permission.ReadAccess != true && permission.WriteAccess != true)))
                    {
                        item.CanBeGeneratedViaUrl = false;
                        item.Url = item.Filename = null;
                        item.Note = "You do not have access to this part of the report.";
                        item.EmailDisabled = true;
                    }
                    menu.MenuItems.Add(item);
                }
                model.Menus.Add(menu);
                // Passing Item lets the plan items share this report's url and filename pattern.
                if (model.WorkPlanPermissions) _AddPlanMenus(model, report, Item, workTypeId, workPlanReportIds.Contains(report.ReportId),
                    productionPlans.Where(p => p.ReportId == report.ReportId).ToList(), discretionaryRequests.Where(d => d.ReportId == report.ReportId).ToList());
                // When the agency has initiatives, a Module 3 menu follows each report menu, with
                // one item per initiative that carries the initiative id.
                if (!initiatives.Any()) continue;
                model.Menus.Add(new DownloadReportsMenuViewModel
                {
                    Name = $"{report.Name} Initiatives",
                    IsModule3 = true,
                    MenuItems = initiatives.Select(i =>
                    {
                        var item = Item(i.InitiativeName ?? "", "The initiative's report.", $"&initiativeId={i.Id}", i.InitiativeName ?? "");
                        item.InitiativeId = i.Id;
                        item.Module3Full = true;
                        return item;
                    }).ToList()
                });
            }
            // A report name is set only when exactly one report is listed, such as when reportId
            // was given.
            model.ReportName = reports.Count == 1 ? reports[0].Name ?? "" : null;
            // Adding these after the loop places the standards and board menus after all report
            // menus.
            _AddStandardsAndBoardMenus(model, agency, isAdmin);
            return model;
        }

        /// <summary>
        /// The work plan of a CSBG report the agency has started; each production plan of a WAP report
        /// and the agency's discretionary requests of it, in full and budget only.
        /// </summary>
        private static void _AddPlanMenus(DownloadReportsViewModel model, Report report, Func<string, string, string, string, DownloadReportsMenuItemViewModel> Item,
            int workTypeId, bool hasWorkPlan, List<ProductionPlan> productionPlans, List<DiscretionaryRequest> discretionaryRequests)
        {
            // A CSBG report whose work plan was started gets a menu of three items: the full plan,
            // the CAP and goals, and the budget.
            if (workTypeId == (int)WorkTypeEnum.CSBG && hasWorkPlan)
            {
                var full = Item("Full Work Plan", "Every section of the work plan.", "&fullWorkPlan=true", "Work Plan");
                full.FullWorkPlan = true;
                var cap = Item("CAP and Goals", "The community action plan and the goals of the work plan.", "&workPlanCapAndGoals=true", "Work Plan CAP and Goals");
                cap.CommunityActionPlan = true;
                var budget = Item("Work Plan Budget", "The budget of the work plan.", "&workPlanBudget=true", "Work Plan Budget");
                budget.WorkPlanBudget = true;
                foreach (var item in new[] { full, cap, budget }) item.IsWorkPlan = true;
                model.Menus.Add(new DownloadReportsMenuViewModel { Name = $"{report.Name} Work Plan", MenuItems = [full, cap, budget] });
            }
            // Production plans and discretionary requests are listed only for WAP reports.
            if (workTypeId != (int)WorkTypeEnum.WAP) return;
            // Each production plan gets its own menu with a full item and a budget-only item, both
            // carrying the plan id.
            foreach (var plan in productionPlans)
            {
                var full = Item("Full Production Plan", "The production plan with its budget.", $"&productionPlanId={plan.Id}", plan.Name ?? "");
                full.FullProductionPlan = true;
                var budget = Item("Production Plan Budget", "The budget of the production plan.", $"&productionPlanId={plan.Id}&budgetOnly=true", $"{plan.Name} Budget");
                budget.ProductionPlanBudget = true;
                foreach (var item in new[] { full, budget }) { item.IsProductionPlan = true; item.ProductionPlanId = plan.Id; }
                model.Menus.Add(new DownloadReportsMenuViewModel { Name = $"{report.Name} {plan.Name}", MenuItems = [full, budget] });
            }
            // All of the agency's discretionary requests for the report share one menu, with a
            // full item followed by a budget item for each request.
            if (!discretionaryRequests.Any()) return;
            model.Menus.Add(new DownloadReportsMenuViewModel
            {
                Name = $"{report.Name} Discretionary Requests",
                MenuItems = discretionaryRequests.SelectMany(d =>
                {
                    var full = Item(d.Name ?? "", "The discretionary request.", $"&discretionaryRequestId={d.Id}", d.Name ?? "");
                    full.FullAdditionalFunding = true;
                    var budget = Item($"{d.Name} Budget", "The budget of the discretionary request.", $"&discretionaryRequestId={d.Id}&budgetOnly=true", $"{d.Name} Budget");
                    budget.AdditionalFundingBudget = true;
                    foreach (var item in new[] { full, budget }) { item.IsAdditionalFunding = true; item.DiscretionaryRequestId = d.Id; }
                    return new[] { full, budget };
                }).ToList()
            });
        }

        /// <summary>
        /// The printed standards reports (OsPermissions) and board reports (BoardPermissions) of
        /// /Auth/PrintReport; the reports across agencies only for administrators and aggregate users.
        /// </summary>
        private static void _AddStandardsAndBoardMenus(DownloadReportsViewModel model, Agency agency, bool isAdmin)
        {
            // This Item is not tied to a report, so the query comes directly after "?". The agency
            // id, when needed, is appended as "&agencyId=…". For example, agency 7 gives
            // "/Auth/PrintReport?osReport=unmet&agencyId=7".
            DownloadReportsMenuItemViewModel Item(string name, string description, string query, string filename) => new()
            {
                Name = name, Description = description, OptionsListElementName = "standardsAndBoardOptions", CanBeGeneratedViaUrl = true,
                Url = "/Auth/PrintReport?" + query, Filename = filename + ".pdf"
            };
            string agencyQuery = "&agencyId=" + agency.AgencyId;
            if (model.OsPermissions)
            {
                var menu = new DownloadReportsMenuViewModel { Name = "Organizational Standards", MenuItems = [
                    Item("Standards Report", "Each standard's status with its documents.", "osReport=monthly&showDocuments=true" + agencyQuery, agency.ShortText + " Organizational Standards"),
                    Item("Unmet Standards", "The standards the agency has not met.", "osReport=unmet" + agencyQuery, agency.ShortText + " Unmet Standards"),
                    Item("Board Standards", "The standards that concern the board, with notes.", "osReport=board" + agencyQuery, agency.ShortText + " Board Standards")] };
                // The compliance, summary and performance reports take no agency id because they
                // cover every agency, so only administrators get them.
                if (isAdmin)
                    menu.MenuItems.AddRange([
                        Item("Compliance Report", "Each agency's standards met and each standard's agencies meeting it.", "osReport=compliance&reportType=" + (int)OsComplianceReportType.All, "Organizational Standards Compliance"),
                        Item("Executive Director Compliance Report", "Each agency's standards met, with its executive director.", "osReport=compliance&reportType=" + (int)OsComplianceReportType.ExecutiveDirectorComplianceReport, "Executive Director Compliance"),
                        Item("Summary Report", "Standards met last month against now.", "osReport=summary", "Organizational Standards Summary"),
                        Item("Performance Report", "Agencies by share of standards met in the selected reporting period.", "osReport=performance", "Organizational Standards Performance")]);
                model.Menus.Add(menu);
            }
            if (model.BoardPermissions)
            {
                var menu = new DownloadReportsMenuViewModel { Name = "Board", MenuItems = [
                    Item("Board Listing", "The board members with their sectors and terms.", "boardReport=listing" + agencyQuery, agency.ShortText + " Board Listing"),
                    Item("Board Sign-In Sheet", "A sheet for the board members to sign.", "boardReport=signin" + agencyQuery, agency.ShortText + " Board Sign-In Sheet")] };
                // The aggregate, compliance and vacancy board reports also take no agency id and
                // are added only for administrators.
                if (isAdmin)
                    menu.MenuItems.AddRange([
                        Item("Aggregate Board Report", "Every agency's board by sector.", "boardReport=aggregate", "Aggregate Board Report"),
                        Item("Board Compliance", "Every agency's members against its seats.", "boardReport=compliance", "Board Compliance"),
                        Item("Board Vacancies", "The agencies with open seats.", "boardReport=compliance&vacanciesOnly=true", "Board Vacancies")]);
                model.Menus.Add(menu);
            }
        }
    }
}

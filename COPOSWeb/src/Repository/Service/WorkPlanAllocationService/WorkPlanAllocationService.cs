/*
 * Keeps a report's work plan allocations, which are funding amounts split among agencies, together
 * with the production plan periods and each agency's WAP contract numbers. Every public write
 * first checks for a system administrator, saves through the shared context, and then returns the
 * whole management view that _GetViewModel rebuilds from the database. The client therefore
 * redraws from stored state rather than patching its own copy. While an allocation is edited, its
 * agency amounts may not add up to more than its amount. To be released, they must add up to
 * exactly that amount and be above zero. A released allocation can no longer be deleted.
 */
using System.Net;
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.WorkPlanAllocation;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.WorkPlanAllocationService
{
    /// <summary>
    /// The funding of a report's work plans (the CSBG work plan, or each WAP production plan) in
    /// allocations split among agencies. An agency with an amount is one the allocation goes to; once
    /// released, the agency's work plan or production plan budget works with it. The production plans'
    /// periods and each agency's WAP contract numbers are kept here too. Only a system administrator
    /// changes them; other users see their own agency's amounts.
    /// </summary>
    public class WorkPlanAllocationService : IWorkPlanAllocationService
    {
        /// <summary>
        /// The one context every method queries and saves through; each write saves here and then
        /// reads the fresh state back through _GetViewModel.
        /// </summary>
        private readonly COPOSWebContext _context;

        public WorkPlanAllocationService(COPOSWebContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Resolves the login guid through a User built over this context, and throws rather than
        /// returning null so callers can use the result directly.
        /// </summary>
        private User _GetLoggedInUser(Guid userLoginGuid)
        {
            var loggedInUser = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            if (loggedInUser == null) throw new Exception("User Not Found");
            return loggedInUser;
        }

        /// <summary>
        /// Static and taking a User, so that SaveWapContractNumber, which receives a User instead
        /// of a guid, runs the same check. The null test comes first so that IsUserType is not
        /// called on null.
        /// </summary>
        private static User _CheckSystemAdmin(User user)
        {
            if (user == null) throw new Exception("User Not Found");
            if (!user.IsUserType(UserTypeEnum.SystemAdministrator)) throw new Exception("Invalid Permissions");
            return user;
        }

        /// <summary>
        /// Throws "User Not Found" or "Invalid Permissions" before the caller loads or changes
        /// anything.
        /// </summary>
        private User _GetSystemAdmin(Guid userLoginGuid) => _CheckSystemAdmin(_GetLoggedInUser(userLoginGuid));

        /// <summary>
        /// Any logged-in user may read; _GetViewModel narrows the agencies to the user's own unless
        /// the user is a system administrator.
        /// </summary>
        public WorkPlanAllocationManagementViewModel GetWorkPlanAllocationManagementViewModel(int reportId, Guid userLoginGuid) =>
            _GetViewModel(reportId, _GetLoggedInUser(userLoginGuid));

        private WorkPlanAllocationManagementViewModel _GetViewModel(int reportId, User user)
        {
            // Single throws when the report id does not exist.
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            // A report without a work type is treated as CSBG, which decides both the agencies
            // listed and the short names shown for them.
            int workTypeId = report.WorkTypeId ?? (int)WorkTypeEnum.CSBG;
            bool isSystemAdmin = user.IsUserType(UserTypeEnum.SystemAdministrator);
            // Agencies whose Disposed is null or false and that do the report's work type. A
            // non-administrator sees only their own agency. The list is materialised before
            // sorting because GetShortName runs in C# and cannot be translated to SQL.
            var agencies = _context.Agencies
                .Where(a => (a.Disposed == null || a.Disposed == false) && a.AgencyWorkTypes.Any(w => w.WorkTypeId == workTypeId))
                .Where(a => isSystemAdmin || a.AgencyId == user.AgencyId)
                .ToList().OrderBy(a => a.GetShortName(workTypeId)).ToList();
            // Allocations in id order with their agency amounts loaded; this order is the order in
            // which they appear under each work plan.
            var allocations = _context.WorkPlanAllocations.Include(a => a.WorkPlanAllocationAgencyAmounts)
                .Where(a => a.ReportId == reportId).OrderBy(a => a.Id).ToList();
            var productionPlans = _context.ProductionPlans.Where(p => p.ReportId == reportId).OrderBy(p => p.Id).ToList();
            // Contract numbers are reached through their production plan's report, so a single
            // query covers every plan of the report.
            var contractNumbers = _context.AgencyWapContractNumbers.Where(c => c.ProductionPlan.ReportId == reportId).ToList();

            // One work plan per production plan, each with a contract number row for every listed
            // agency; an agency without a saved number shows "".
            var workPlans = productionPlans.Select(p => new WorkPlanManagementViewModel
            {
                ProductionPlanId = p.Id,
                PlanName = p.Name,
                StartDate = p.StartDate,
                EndDate = p.EndDate,
                MasterAgreementPeriodStartDate = p.MasterAgreementPeriodStartDate,
                MasterAgreementPeriodEndDate = p.MasterAgreementPeriodEndDate,
                AgencyWapContractNumbers = agencies.Select(a => new AgencyWapContractNumberViewModel
                {
                    ProductionPlanId = p.Id,
                    AgencyId = a.AgencyId,
                    AgencyName = a.GetShortName(workTypeId),
                    ContractNumber = contractNumbers.FirstOrDefault(c => c.ProductionPlanId == p.Id && c.AgencyId == a.AgencyId)?.ContractNumber ?? "",
                }).ToList(),
            }).ToList();
            // A report without production plans (CSBG) has the one work plan its allocations fund.
            if (workPlans.Count == 0)
                workPlans.Add(new WorkPlanManagementViewModel { PlanName = report.Name + " Work Plan", AgencyWapContractNumbers = new List<AgencyWapContractNumberViewModel>() });

            foreach (var workPlan in workPlans)
            {
                // Allocations are matched to a work plan by production plan id; the CSBG work plan
                // added above leaves that id unset.
                workPlan.WorkPlanAllocations = allocations.Where(a => a.ProductionPlanId == workPlan.ProductionPlanId)
                    .Select(a => _GetAllocationViewModel(a, agencies, user)).ToList();
                // Single cannot fail here because _GetAllocationViewModel builds exactly one
                // amount per listed agency. For example, amounts of 100 and 250 for agency 5 in
                // two allocations give agency 5 a total of 350.
                workPlan.Totals = agencies.Select(a => new WorkPlanAllocationAgencyTotalViewModel
                {
                    AgencyId = a.AgencyId,
                    Total = workPlan.WorkPlanAllocations.Sum(w => w.AgencyAmounts.Single(x => x.AgencyId == a.AgencyId).Amount),
                }).ToList();
                // Adds up the allocation totals, which include agencies the user cannot see, so a
                // non-administrator's column totals can add up to less than this figure.
                workPlan.Total = workPlan.WorkPlanAllocations.Sum(w => w.Total);
                // True when every allocation's agency amounts equal its amount; a work plan with
                // no allocations counts as valid because All over an empty list is true.
                workPlan.TotalValid = workPlan.WorkPlanAllocations.All(w => w.TotalValid);
            }

            // ReportYear is 0 when the report has no start date; the view is read-only for anyone
            // who is not a system administrator.
            return new WorkPlanAllocationManagementViewModel
            {
                Agencies = agencies.Select(a => new AgencyDTO(a)).ToList(),
                WorkPlans = workPlans,
                ReportYear = report.StartDate?.Year ?? 0,
                Readonly = !isSystemAdmin,
            };
        }

        /// <summary>
        /// Builds one amount per listed agency. Sum over the matching rows gives 0 for an agency
        /// without a row and adds duplicate rows together.
        /// </summary>
        private WorkPlanAllocationViewModel _GetAllocationViewModel(WorkPlanAllocation allocation, List<Agency> agencies, User user)
        {
            // ReleasedToAgencies is nullable, so null counts as not released.
            bool released = allocation.ReleasedToAgencies == true;
            var amounts = agencies.Select(a => new WorkPlanAllocationAgencyAmountViewModel
            {
                AgencyId = a.AgencyId,
                WorkPlanAllocationId = allocation.Id,
                Amount = allocation.WorkPlanAllocationAgencyAmounts.Where(x => x.AgencyId == a.AgencyId).Sum(x => x.Amount),
            }).ToList();
            // A status is shown only for a released allocation and an agency with an amount above
            // 0; it costs one submission query per such agency, and the text is HTML-encoded
            // because it goes out as StatusHtml.
            foreach (var amount in amounts)
                amount.StatusHtml = released && amount.Amount > 0 ? WebUtility.HtmlEncode(_GetStatusText(allocation, amount.AgencyId)) : "";
            // The total counts every agency's amount, also those of agencies the user doesn't see.
            int total = allocation.WorkPlanAllocationAgencyAmounts.Sum(x => x.Amount);
            // For example, an allocation of 1,000 split 600 and 400 has a total of 1,000 and is
            // valid; split 600 alone it is not.
            return new WorkPlanAllocationViewModel
            {
                WorkPlanAllocationId = allocation.Id,
                Title = allocation.Title,
                Amount = allocation.Amount,
                AgencyAmounts = amounts,
                Total = total,
                TotalValid = total == allocation.Amount,
                DueDate = allocation.DueDate,
                ReleasedToAgencies = released,
            };
        }

        /// <summary>
        /// The state of the plan the agency works on with the allocation: its CSBG work plan for the
        /// report, or its WAP budget for the allocation.
        /// </summary>
        private string _GetStatusText(WorkPlanAllocation allocation, int agencyId)
        {
            // A CSBG allocation (no production plan) reports the agency's latest work plan
            // submission for the report. A WAP allocation reports the agency's latest budget
            // submission for this plan and allocation. The latest is the one with the highest id.
            // The (int?) cast makes a missing row come back as null rather than 0.
            int? status = allocation.ProductionPlanId == null
                ? _context.WorkPlanSubmissions.Where(s => s.AgencyId == agencyId && s.ReportId == allocation.ReportId).OrderByDescending(s => s.Id).Select(s => (int?)s.Status).FirstOrDefault()
                : _context.WapBudgetSubmissions.Where(s => s.AgencyId == agencyId && s.ProductionPlanId == allocation.ProductionPlanId && s.WorkPlanAllocationId == allocation.Id).OrderByDescending(s => s.Id).Select(s => (int?)s.Status).FirstOrDefault();
            // No submission, or a status value not listed, reads as "Not Started".
            return status switch
            {
                (int)WorkPlanStatus.InProgress => "In Progress",
                (int)WorkPlanStatus.Submitted => "Submitted",
                (int)WorkPlanStatus.SentBack => "In Progress (Sent Back)",
                (int)WorkPlanStatus.Processed => "Processed",
                _ => "Not Started",
            };
        }

        /// <summary>
        /// The agency amounts of an allocation may not add up to more than its amount.
        /// </summary>
        private static void _CheckAmounts(string title, int allocationAmount, int agencyTotal)
        {
            // The negative check comes first, so a negative allocation amount is reported as such
            // and not as an over-split.
            if (allocationAmount < 0) throw new ArgumentException("An amount cannot be negative.");
            // A total equal to or below the amount passes. For example, an allocation of 500 with
            // agency amounts of 300 and 300 totals 600 and throws; N0 prints the figures with
            // thousands separators.
            if (agencyTotal > allocationAmount)
                throw new ArgumentException($"The agency amounts of {title} would total {agencyTotal:N0} but the allocation is {allocationAmount:N0}.");
        }

        /// <summary>
        /// Adds the allocation when its id is 0, else changes its title, amount and due date.
        /// </summary>
        public WorkPlanAllocationManagementViewModel UpdateWorkPlanAllocation(UpdateWorkPlanAllocationDTO updateWorkPlanAllocation, Guid userLoginGuid)
        {
            // The administrator check runs before anything is loaded or added.
            User user = _GetSystemAdmin(userLoginGuid);
            var dto = updateWorkPlanAllocation;
            // An id of 0 means a new allocation. Otherwise Single throws on an unknown id, and the
            // agency amounts are loaded so the check below can add them up.
            var allocation = dto.WorkPlanAllocationId == 0 ? null
                : _context.WorkPlanAllocations.Include(a => a.WorkPlanAllocationAgencyAmounts).Single(a => a.Id == dto.WorkPlanAllocationId);
            if (allocation == null)
            {
                // The report and production plan are set only on creation, so an existing
                // allocation keeps its plan whatever the DTO says.
                allocation = new WorkPlanAllocation { ReportId = dto.ReportId, ProductionPlanId = dto.ProductionPlanId };
                _context.WorkPlanAllocations.Add(allocation);
            }
            // Checked against the amounts already split among agencies before the title or amount
            // changes and before saving. Lowering an allocation below its split throws; the
            // message uses the new title, or the current one when none is sent.
            _CheckAmounts(dto.Title ?? allocation.Title, dto.Amount, allocation.WorkPlanAllocationAgencyAmounts.Sum(a => a.Amount));
            // A null title is stored as "".
            allocation.Title = dto.Title ?? "";
            allocation.Amount = dto.Amount;
            allocation.DueDate = dto.DueDate;
            _context.SaveChanges();
            return _GetViewModel(allocation.ReportId, user);
        }

        /// <summary>
        /// A released allocation has the agencies' budgets against it, so it stays.
        /// </summary>
        public WorkPlanAllocationManagementViewModel DeleteWorkPlanAllocation(int workPlanAllocationId, Guid userLoginGuid)
        {
            User user = _GetSystemAdmin(userLoginGuid);
            var allocation = _context.WorkPlanAllocations.Include(a => a.WorkPlanAllocationAgencyAmounts).Single(a => a.Id == workPlanAllocationId);
            // Null ReleasedToAgencies counts as unreleased, so only an explicit true blocks the
            // delete.
            if (allocation.ReleasedToAgencies == true) throw new ArgumentException($"{allocation.Title} has been released to the agencies and cannot be deleted.");
            // The agency amounts are removed in the same SaveChanges as their allocation.
            _context.WorkPlanAllocationAgencyAmounts.RemoveRange(allocation.WorkPlanAllocationAgencyAmounts);
            _context.WorkPlanAllocations.Remove(allocation);
            _context.SaveChanges();
            // The removed entity is still in memory, so its ReportId can still be read to rebuild
            // the view.
            return _GetViewModel(allocation.ReportId, user);
        }

        /// <summary>
        /// An amount of 0 takes the agency out of the allocation.
        /// </summary>
        public WorkPlanAllocationManagementViewModel UpdateWorkPlanAllocationAgencyAmount(UpdateWorkPlanAllocationAgencyAmountDTO updateWorkPlanAllocationAgencyAmount, Guid userLoginGuid)
        {
            User user = _GetSystemAdmin(userLoginGuid);
            var dto = updateWorkPlanAllocationAgencyAmount;
            // Single throws for an unknown allocation; the amounts are loaded for the sum and the
            // lookup below.
            var allocation = _context.WorkPlanAllocations.Include(a => a.WorkPlanAllocationAgencyAmounts).Single(a => a.Id == dto.WorkPlanAllocationId);
            // Rejected here because _CheckAmounts tests only the allocation amount for being
            // negative, not the agency's.
            if (dto.Amount < 0) throw new ArgumentException("An amount cannot be negative.");
            // The new total leaves out the agency's old amount, so replacing an amount is not
            // counted twice. For example, an allocation of 1,000 whose other agencies hold 700
            // rejects 400 (1,100) and accepts 300.
            _CheckAmounts(allocation.Title, allocation.Amount, allocation.WorkPlanAllocationAgencyAmounts.Where(a => a.AgencyId != dto.AgencyId).Sum(a => a.Amount) + dto.Amount);
            var agencyAmount = allocation.WorkPlanAllocationAgencyAmounts.FirstOrDefault(a => a.AgencyId == dto.AgencyId);
            if (dto.Amount == 0)
            {
                // With no row there is nothing to remove, so setting 0 twice is harmless.
                if (agencyAmount != null) _context.WorkPlanAllocationAgencyAmounts.Remove(agencyAmount);
            }
            else
            {
                // The new row is added through the allocation's collection, so EF sets its
                // allocation key when saving.
                if (agencyAmount == null) allocation.WorkPlanAllocationAgencyAmounts.Add(agencyAmount = new WorkPlanAllocationAgencyAmount { AgencyId = dto.AgencyId });
                agencyAmount.Amount = dto.Amount;
            }
            _context.SaveChanges();
            return _GetViewModel(allocation.ReportId, user);
        }

        /// <summary>
        /// Releases the one allocation named, or else every unreleased allocation of the work plan, to
        /// the agencies with an amount in it, once the agency amounts add up to the allocation; each
        /// CSBG agency is told that its work plan is available.
        /// </summary>
        public WorkPlanAllocationManagementViewModel SubmitWorkPlanToAgencies(SubmitWorkPlanToAgenciesDTO submitWorkPlanToAgencies, Guid userLoginGuid)
        {
            User user = _GetSystemAdmin(userLoginGuid);
            var dto = submitWorkPlanToAgencies;
            // Only unreleased allocations of the report are taken. With an allocation id, only
            // that one; otherwise all of the given production plan's, and a null production plan
            // id selects those without a plan.
            var allocations = _context.WorkPlanAllocations.Include(a => a.WorkPlanAllocationAgencyAmounts)
                .Where(a => a.ReportId == dto.ReportId && a.ReleasedToAgencies != true)
                .Where(a => dto.AllocationId != null ? a.Id == dto.AllocationId : a.ProductionPlanId == dto.ProductionPlanId).ToList();
            // Naming an allocation that is already released also ends here, since it is filtered
            // out above.
            if (allocations.Count == 0) throw new ArgumentException("There is no allocation to release.");
            // Every allocation is validated before any is changed, so one that does not add up
            // stops the whole release.
            foreach (var allocation in allocations)
            {
                int total = allocation.WorkPlanAllocationAgencyAmounts.Sum(a => a.Amount);
                // The total must equal the amount and be above zero. An allocation of 0 with no
                // agency amounts cannot be released.
                if (total != allocation.Amount || total == 0)
                    throw new ArgumentException($"The agency amounts of {allocation.Title} total {total:N0} but the allocation is {allocation.Amount:N0}.");
            }
            // The year used in the alert text; 0 when the report has no start date. Single throws
            // for an unknown report.
            int reportYear = _context.Reports.Where(r => r.ReportId == dto.ReportId).Select(r => r.StartDate).Single()?.Year ?? 0;
            foreach (var allocation in allocations)
            {
                allocation.ReleasedToAgencies = true;
                allocation.ReleasedToAgenciesDate = DateTime.Now;
                allocation.SubmittedById = user.UserId;
                // WAP allocations are marked released without alerts.
                if (allocation.ProductionPlanId != null) continue;
                foreach (var agencyAmount in allocation.WorkPlanAllocationAgencyAmounts)
                {
                    // One name lookup per agency amount; Single throws if the agency row is
                    // missing.
                    string agencyName = _context.Agencies.Where(a => a.AgencyId == agencyAmount.AgencyId).Select(a => a.AgencyName).Single();
                    _context.Alerts.Add(new Alert
                    {
                        AgencyId = agencyAmount.AgencyId,
                        AlertType = (int)AlertType.AgencyWorkPlanAvailableAlert,
                        AlertText = "Work Plan Available",
                        Description = $"The {reportYear} Work Plan of {agencyName} is available: {allocation.Title}, {agencyAmount.Amount:N0}.",
                        CreatedDate = DateTime.Now,
                        Worked = false,
                        Hidden = false,
                        IsProgramSpecialistAlert = false,
                        ReportId = allocation.ReportId,
                        WorkTypeId = (int)WorkTypeEnum.CSBG,
                    });
                }
            }
            // The released flags and all alerts are stored in one SaveChanges.
            _context.SaveChanges();
            return _GetViewModel(dto.ReportId, user);
        }

        /// <summary>
        /// The plan's contract number is kept per agency (SaveWapContractNumber); here the periods.
        /// </summary>
        public WorkPlanAllocationManagementViewModel SaveProductionPlanContractInfo(SaveProductionPlanContractInfoDTO saveProductionPlanContractInfo, Guid userLoginGuid)
        {
            User user = _GetSystemAdmin(userLoginGuid);
            // Loads all requested plans in one query.
            var ids = saveProductionPlanContractInfo.ProductionPlans.Select(p => p.Id).ToList();
            var productionPlans = _context.ProductionPlans.Where(p => ids.Contains(p.Id)).ToList();
            foreach (var info in saveProductionPlanContractInfo.ProductionPlans)
            {
                // Single throws when a requested id does not exist. An id sent twice is updated
                // twice, and the later values win.
                var productionPlan = productionPlans.Single(p => p.Id == info.Id);
                productionPlan.StartDate = info.StartDate;
                productionPlan.EndDate = info.EndDate;
                productionPlan.MasterAgreementPeriodStartDate = info.MasterAgreementPeriodStartDate;
                productionPlan.MasterAgreementPeriodEndDate = info.MasterAgreementPeriodEndDate;
            }
            _context.SaveChanges();
            // First throws when the request lists no plans; the view is built for the first plan's
            // report.
            return _GetViewModel(productionPlans.First().ReportId, user);
        }

        public WorkPlanAllocationManagementViewModel SaveWapContractNumber(SaveWapContractNumberDTO saveWapContractNumber, User user)
        {
            _CheckSystemAdmin(user);
            var dto = saveWapContractNumber;
            // Single throws for an unknown production plan, before anything is written.
            int reportId = _context.ProductionPlans.Where(p => p.Id == dto.ProductionPlanId).Select(p => p.ReportId).Single();
            // One contract number row per plan and agency, created on the first save for that
            // pair.
            var contractNumber = _context.AgencyWapContractNumbers.FirstOrDefault(c => c.ProductionPlanId == dto.ProductionPlanId && c.AgencyId == dto.AgencyId);
            if (contractNumber == null)
                _context.AgencyWapContractNumbers.Add(contractNumber = new AgencyWapContractNumber { ProductionPlanId = dto.ProductionPlanId, AgencyId = dto.AgencyId });
            // A null number is stored as "".
            contractNumber.ContractNumber = dto.ContractNumber ?? "";
            _context.SaveChanges();
            return _GetViewModel(reportId, user);
        }
    }
}

/*
 * Builds, saves and moves through review the WAP budget of one agency for one production plan,
 * either the plan's own budget or the copy kept by one discretionary request. Each entry point
 * checks the user, loads a WapBudgetContent snapshot through _GetWapBudgetContent, and turns it
 * into a view model in _GetWapBudgetViewModel, which works out read-only state, row and budget
 * totals, percentages, unit and health-and-safety figures and the reasons a budget is incomplete.
 * Save paths take a loader delegate rather than content, so _RecordSave can commit the edits, load
 * again and stamp the submission or request with the saver and completeness. A plan budget's
 * submission goes to Submitted in SubmitWapBudget, then to Processed or SentBack in the review
 * methods. SentBack makes it editable again.
 */
using COPOSWeb.Enums;
using COPOSWeb.ExtensionMethods;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.ProductionPlanService
{
    /// <summary>
    /// An agency's WAP budget is kept per released allocation of a production plan (the newest one
    /// unless another is asked for); an additional funding (discretionary) request keeps its own
    /// copy of the budget, with its answers marked by its id. The budget is complete when every
    /// amount is valid and the total equals the agency's allocations plus its processed requests
    /// (plus the amount asked for, in a request's budget).
    /// </summary>
    public partial class ProductionPlanService(COPOSWebContext context, IWapBudgetSubmissionService wapBudgetSubmissionService, IDiscretionaryRequestService discretionaryRequestService) : IProductionPlanService
    {
        private readonly COPOSWebContext _context = context;
        private readonly IWapBudgetSubmissionService _wapBudgetSubmissionService = wapBudgetSubmissionService;
        private readonly IDiscretionaryRequestService _discretionaryRequestService = discretionaryRequestService;

        /// <summary>
        /// Refusal text shared by every save path when the built model is read only.
        /// </summary>
        private const string _ReadonlyMessage = "This budget is read only.";

        /// <summary>
        /// Every row one budget view needs, read up front; the view model is built from this object
        /// alone, apart from the read-only and newest-allocation checks that call services.
        /// _RecordSave adds a new submission to its list so the rebuilt view finds it.
        /// </summary>
        private class WapBudgetContent
        {
            /// <summary>
            /// Set exactly when DiscretionaryRequest is set; it switches where dates, comments,
            /// status, read-only state and save stamps come from.
            /// </summary>
            public bool ForDiscretionaryBudget { get; set; }
            public DiscretionaryRequest DiscretionaryRequest { get; set; }
            public string ContractNumber { get; set; }
            public Agency Agency { get; set; }
            public Report Report { get; set; }
            public string FiscalYearString { get; set; }
            public ProductionPlan ProductionPlan { get; set; }
            public List<WapBudgetAnswer> WapBudgetAnswers { get; set; }
            public List<WapBudgetCategory> WapBudgetCategories { get; set; }
            public List<WapBudgetColumn> WapBudgetColumns { get; set; }
            public List<WapBudgetSubmission> WapBudgetSubmissions { get; set; }
            public List<WorkPlanAllocation> WorkPlanAllocations { get; set; }
            /// <summary>
            /// Null when no allocation is released or the asked-for id is not a released one; the
            /// view is then read only, and it is incomplete.
            /// </summary>
            public WorkPlanAllocation CurrentAllocation { get; set; }
            /// <summary>
            /// Never holds the budget's own request, so that request's amount is not counted twice
            /// in the allocations.
            /// </summary>
            public List<DiscretionaryRequest> ProcessedDiscretionaryRequests { get; set; }
            public List<WorkPlanAllocationAgencyAmount> WorkPlanAllocationAgencyAmounts { get; set; }
            public WapBudgetInfo WapBudgetInfo { get; set; }
            public List<AdditionalFundingAnswer> AdditionalFundingAnswers { get; set; }
        }

        public WapBudgetViewModel GetWapBudgetViewModelForDiscretionaryRequest(int discretionaryRequestId, User user)
        {
            // A new request, or one without a production plan (CSBG), has no WAP budget.
            var discretionaryRequest = _context.DiscretionaryRequests.SingleOrDefault(d => d.Id == discretionaryRequestId);
            if (discretionaryRequest?.ProductionPlanId == null) return null;
            _CheckAgency(user, discretionaryRequest.AgencyId);
            // Runs before the content is loaded, because _GetDiscretionaryContent takes the
            // budget's allocation from the request's WorkPlanAllocationId.
            _wapBudgetSubmissionService.UpdateAdditionalFundingRequestAllocationIdIfApplicable(discretionaryRequestId);
            return _GetWapBudgetViewModel(_GetDiscretionaryContent(discretionaryRequest), user);
        }

        public WapBudgetViewModel GetWapBudgetViewModel(int productionPlanId, int agencyId, int? discretionaryRequestId, int? allocationId, User user)
        {
            // With a request id, the agency and allocation arguments are not used. Only the
            // request's plan is checked against productionPlanId, and the permission check then
            // uses the request's own agency.
            if (discretionaryRequestId != null)
            {
                if (_discretionaryRequestService.GetDiscretionaryRequestProductionPlanId(discretionaryRequestId.Value) != productionPlanId) throw new Exception("Invalid Additional Funding Request");
                return GetWapBudgetViewModelForDiscretionaryRequest(discretionaryRequestId.Value, user);
            }
            // The permission check comes before the service call that may initialize answers for
            // the allocation.
            _CheckAgency(user, agencyId);
            _wapBudgetSubmissionService.InitializeWapBudgetAnswersForAllocationIfApplicable(productionPlanId, agencyId);
            // A null allocationId means the newest released allocation; an id that is not among
            // the released ones leaves no current allocation, so the view is read only.
            return _GetWapBudgetViewModel(_GetWapBudgetContent(productionPlanId, agencyId, null, allocationId), user);
        }

        public WapBudgetViewModel SaveWapBudgetInfo(SaveWapBudgetInfoDTO saveWapBudgetInfo, int agencyId, User user)
        {
            // A plan's own budget is always edited at its newest released allocation. The loader
            // is passed, not the content, so it can run again after each SaveChanges.
            return _SaveWapBudgetInfo(saveWapBudgetInfo, () => _GetWapBudgetContent(saveWapBudgetInfo.ProductionPlanId, agencyId, null, null), user);
        }

        public WapBudgetViewModel SaveWapBudgetInfoDiscretionary(SaveWapBudgetInfoDTO saveWapBudgetInfo, int agencyId, User user)
        {
            // The permission check, and creating the request when there is none yet, happen before
            // any content is loaded.
            var discretionaryRequest = _GetDiscretionaryRequestForSaving(saveWapBudgetInfo.DiscretionaryRequestId, saveWapBudgetInfo.ProductionPlanId, agencyId, user);
            return _SaveWapBudgetInfo(saveWapBudgetInfo, () => _GetDiscretionaryContent(discretionaryRequest), user);
        }

        public WapBudgetViewModel SaveWapBudgetItem(SaveWapBudgetItemDTO saveWapBudgetItem, int agencyId, User user)
        {
            // The plan comes from the item's category; Single throws when the item id does not
            // exist.
            int productionPlanId = _GetItemProductionPlanId(saveWapBudgetItem.WapBudgetItemId);
            return _SaveWapBudgetItem(saveWapBudgetItem, () => _GetWapBudgetContent(productionPlanId, agencyId, null, null), user);
        }

        public WapBudgetViewModel SaveWapBudgetItemDiscretionary(SaveWapBudgetItemDTO saveWapBudgetItem, int agencyId, User user)
        {
            // The plan id is taken from the item, so a request of another plan makes the Single in
            // _GetDiscretionaryRequestForSaving throw.
            var discretionaryRequest = _GetDiscretionaryRequestForSaving(saveWapBudgetItem.DiscretionaryRequestId, _GetItemProductionPlanId(saveWapBudgetItem.WapBudgetItemId), agencyId, user);
            return _SaveWapBudgetItem(saveWapBudgetItem, () => _GetDiscretionaryContent(discretionaryRequest), user);
        }

        /// <summary>
        /// Records the agency's save of the whole budget. A read-only budget, or one whose total is
        /// over the allocation, is not saved; an incomplete one is saved and says why it is
        /// incomplete.
        /// </summary>
        public WapBudgetViewModel SaveWapBudget(SaveWapBudgetDTO saveWapBudget, int agencyId, User user)
        {
            // The loader runs once here to validate, and again inside _RecordSave after the
            // commit.
            Func<WapBudgetContent> load = () => _GetWapBudgetContent(saveWapBudget.ProductionPlanId, agencyId, null, null);
            var model = _GetWapBudgetViewModel(load(), user);
            if (model.Readonly) return _Refused(model, _ReadonlyMessage);
            // Only a total over the allocation is refused. For example, a 90,000 budget against
            // 100,000 is saved and reported as not matching the allocation total.
            if (model.BudgetTotal > model.AllocationTotal) return _Refused(model, $"The budget total (${model.BudgetTotal:N0}) is over the allocation total (${model.AllocationTotal:N0}).");
            // No answers are written here; the save only stamps the submission (creating it if
            // needed) with the saver, time and completeness.
            return _RecordSave(load, user);
        }

        public ProductionPlansStatusViewModel GetProductionPlansStatusViewModel(int reportId, int agencyId)
        {
            var model = new ProductionPlansStatusViewModel { ProductionPlans = new List<ProductionPlanStatusViewModel>() };
            // Plans are listed by id, each with its own released allocations and this agency's
            // submissions.
            foreach (var productionPlan in _context.ProductionPlans.Where(p => p.ReportId == reportId).OrderBy(p => p.Id).ToList())
            {
                var allocations = _GetReleasedAllocations(productionPlan.Id);
                var submissions = _context.WapBudgetSubmissions.Where(s => s.ProductionPlanId == productionPlan.Id && s.AgencyId == agencyId).ToList();
                var submission = _wapBudgetSubmissionService.GetWapBudgetSubmissionForNewestAllocation(productionPlan.Id, agencyId, submissions, allocations);
                bool complete = _wapBudgetSubmissionService.WapBudgetSubmissionIsComplete(productionPlan.Id, agencyId, submissions, allocations);
                // The first matching reason wins: no allocation, then submitted, then processed,
                // then incomplete. A submitted budget that is also incomplete shows only "has been
                // submitted".
                string reason = allocations.Count == 0 ? "No allocation has been released for this production plan."
                    : submission?.Status == (int)WorkPlanStatus.Submitted ? "The production plan has been submitted."
                    : _wapBudgetSubmissionService.WapBudgetSubmissionIsProcessed(productionPlan.Id, agencyId, submissions, allocations) ? "The production plan has been processed."
                    : !complete ? "The production plan budget is incomplete." : null;
                model.ProductionPlans.Add(new ProductionPlanStatusViewModel
                {
                    Id = productionPlan.Id,
                    Name = productionPlan.Name,
                    BudgetComplete = complete,
                    SubmissionAvailable = reason == null,
                    SubmissionUnavailableReason = reason ?? "",
                    IncompleteSections = complete ? new List<string>() : new List<string> { "Production Plan" },
                });
            }
            return model;
        }

        /// <summary>
        /// The executive director, or a user the submission of work plans is delegated to, submits a
        /// complete budget that is in progress or was sent back.
        /// </summary>
        public bool SubmitWapBudget(int productionPlanId, int agencyId, User user)
        {
            // Building the view also runs the agency permission check and the answer
            // initialization for the newest allocation.
            var model = GetWapBudgetViewModel(productionPlanId, agencyId, null, null, user);
            var submission = _GetNewestSubmission(productionPlanId, agencyId);
            bool canSubmit = user.IsUserType(UserTypeEnum.ExecutiveDirector) || user.WorkPlanSubmissionDelegation.IsTrue();
            // Read only already covers a Submitted or Processed status, another agency, an
            // aggregate read-only user and a budget not at the newest allocation. So only an
            // in-progress or sent-back budget that has been saved at least once gets here, and
            // failure returns false instead of throwing.
            if (model.Readonly || !model.BudgetComplete || submission == null || !canSubmit) return false;
            submission.Status = (int)WorkPlanStatus.Submitted;
            submission.DateSubmitted = DateTime.Now;
            _context.SaveChanges();
            return true;
        }

        public WapBudgetViewModel SaveWapBudgetComments(SaveWapBudgetCommentsDTO saveWapBudgetComments, int agencyId, User user)
        {
            _CheckSystemAdministrator(user);
            // The newest allocation's submission only exists once the budget has been saved;
            // without it this throws.
            var submission = _GetNewestSubmission(saveWapBudgetComments.ProductionPlanId, agencyId) ?? throw new Exception("The production plan has not been started");
            submission.BudgetComments = saveWapBudgetComments.Comments;
            _context.SaveChanges();
            // The refreshed view is returned, so the comments show as the budget comments of the
            // plan budget.
            return GetWapBudgetViewModel(saveWapBudgetComments.ProductionPlanId, agencyId, null, null, user);
        }

        public WapBudgetViewModel ProcessWapBudget(int productionPlanId, int agencyId, User user)
        {
            // Only a Submitted budget can be processed; anything else throws "not awaiting
            // review".
            var submission = _GetReviewedSubmission(productionPlanId, agencyId, user, WorkPlanStatus.Submitted);
            submission.Status = (int)WorkPlanStatus.Processed;
            submission.ProcessorId = user.UserId;
            // LastSaved doubles as the processed date: the view shows it as ProcessedDate once the
            // status is Processed.
            submission.LastSaved = DateTime.Now;
            _context.SaveChanges();
            return GetWapBudgetViewModel(productionPlanId, agencyId, null, null, user);
        }

        /// <summary>
        /// A submitted budget, or a processed one, goes back to the agency to be changed.
        /// </summary>
        public WapBudgetViewModel SendBackWapBudget(int productionPlanId, int agencyId, User user)
        {
            // Sent back, the status no longer makes the view read only, so the agency can edit and
            // submit again.
            var submission = _GetReviewedSubmission(productionPlanId, agencyId, user, WorkPlanStatus.Submitted, WorkPlanStatus.Processed);
            submission.Status = (int)WorkPlanStatus.SentBack;
            _context.SaveChanges();
            return GetWapBudgetViewModel(productionPlanId, agencyId, null, null, user);
        }

        /// <summary>
        /// Drops the request's "other" rows left with neither a description nor an amount, and
        /// numbers the rest of each item from 0 again. False when the request has no WAP budget.
        /// </summary>
        public bool ConsolidateWapBudgetOtherAnswers(int discretionaryRequestId)
        {
            // A request with no production plan has no WAP budget rows to consolidate.
            if (_discretionaryRequestService.GetDiscretionaryRequestProductionPlanId(discretionaryRequestId) == null) return false;
            // Only rows of this request's "other" lines are read; line items and the plan's own
            // budget are left alone.
            var answers = _context.WapBudgetAnswers.Where(a => a.DiscretionaryRequestId == discretionaryRequestId && a.OtherIndex != null).ToList();
            foreach (var item in answers.GroupBy(a => a.WapBudgetItemId))
            {
                int otherIndex = 0;
                // Rows are taken in index order, so the renumbering keeps their order. For
                // example, indexes 0, 2 and 3 with row 2 empty become 0 and 1, and row 2 is
                // removed.
                foreach (var row in item.GroupBy(a => a.OtherIndex.Value).OrderBy(r => r.Key))
                {
                    // A row goes only when every column of it has a null or zero amount and a
                    // blank description.
                    if (row.All(a => a.Answer.GetValueOrDefault() == 0 && string.IsNullOrWhiteSpace(a.OtherText)))
                    {
                        _context.WapBudgetAnswers.RemoveRange(row);
                        continue;
                    }
                    foreach (var answer in row) answer.OtherIndex = otherIndex;
                    otherIndex++;
                }
            }
            // Removals and renumbering are committed together in one SaveChanges.
            _context.SaveChanges();
            return true;
        }

        private static void _CheckAgency(User user, int agencyId)
        {
            // Users of the agency, system administrators and aggregate read-only users may read
            // any agency's budget; anyone else gets an exception.
            if (agencyId != user.AgencyId && !user.IsUserType(UserTypeEnum.SystemAdministrator) && !user.IsUserType(UserTypeEnum.AggregateReadonly))
                throw new Exception("Invalid Permissions");
        }

        private static void _CheckSystemAdministrator(User user)
        {
            if (!user.IsUserType(UserTypeEnum.SystemAdministrator)) throw new Exception("Invalid Permissions");
        }

        /// <summary>
        /// Returns the model already built, with the messages attached. Callers return it before
        /// touching the context, so nothing is saved.
        /// </summary>
        private static WapBudgetViewModel _Refused(WapBudgetViewModel model, params string[] messages)
        {
            model.SaveFailedMessages = messages.ToList();
            return model;
        }

        /// <summary>
        /// Only allocations released to agencies count. The list is unordered; ordering is done
        /// where it matters.
        /// </summary>
        private List<WorkPlanAllocation> _GetReleasedAllocations(int productionPlanId) =>
            _context.WorkPlanAllocations.Where(w => w.ReleasedToAgencies == true).Where(w => w.ProductionPlanId == productionPlanId).ToList();

        /// <summary>
        /// Picks, through the submission service, this agency's submission for the plan's newest
        /// released allocation, or null.
        /// </summary>
        private WapBudgetSubmission _GetNewestSubmission(int productionPlanId, int agencyId) =>
            _wapBudgetSubmissionService.GetWapBudgetSubmissionForNewestAllocation(productionPlanId, agencyId,
                _context.WapBudgetSubmissions.Where(s => s.ProductionPlanId == productionPlanId && s.AgencyId == agencyId).ToList(), _GetReleasedAllocations(productionPlanId));

        private WapBudgetSubmission _GetReviewedSubmission(int productionPlanId, int agencyId, User user, params WorkPlanStatus[] statuses)
        {
            _CheckSystemAdministrator(user);
            var submission = _GetNewestSubmission(productionPlanId, agencyId);
            // A missing submission and a status not in the list both throw the same message.
            if (submission == null || !statuses.Contains((WorkPlanStatus)submission.Status)) throw new Exception("The production plan is not awaiting review");
            return submission;
        }

        /// <summary>
        /// Single throws when the item does not exist.
        /// </summary>
        private int _GetItemProductionPlanId(int wapBudgetItemId) =>
            _context.WapBudgetItems.Where(i => i.Id == wapBudgetItemId).Select(i => i.WapBudgetCategory.ProductionPlanId).Single();

        /// <summary>
        /// Only the agency's own users save its requests' budgets; a budget saved before its
        /// request is (id null or 0) makes the request first.
        /// </summary>
        private DiscretionaryRequest _GetDiscretionaryRequestForSaving(int? discretionaryRequestId, int productionPlanId, int agencyId, User user)
        {
            // This is stricter than _CheckAgency: even system administrators may only save their
            // own agency's request budgets, and aggregate read-only users may save none.
            if (agencyId != user.AgencyId || user.IsUserType(UserTypeEnum.AggregateReadonly)) throw new Exception("Invalid Permissions");
            if (discretionaryRequestId.IsNullOrZero())
            {
                // A new request is created under the report that owns the production plan.
                int reportId = _context.ProductionPlans.Where(p => p.Id == productionPlanId).Select(p => p.ReportId).Single();
                discretionaryRequestId = _discretionaryRequestService.InsertDiscretionaryRequestForSavingAdditionalFundingBudget(agencyId, reportId, productionPlanId);
            }
            // Single throws unless the request belongs to this plan and this agency, so an id from
            // another plan or agency is rejected.
            var discretionaryRequest = _context.DiscretionaryRequests.Single(d => d.Id == discretionaryRequestId && d.ProductionPlanId == productionPlanId && d.AgencyId == agencyId);
            // Runs before the content is loaded, because the content's allocation comes from the
            // request's WorkPlanAllocationId.
            _wapBudgetSubmissionService.UpdateAdditionalFundingRequestAllocationIdIfApplicable(discretionaryRequest.Id);
            return discretionaryRequest;
        }

        private WapBudgetContent _GetDiscretionaryContent(DiscretionaryRequest discretionaryRequest) =>
            _GetWapBudgetContent(discretionaryRequest.ProductionPlanId.Value, discretionaryRequest.AgencyId, discretionaryRequest, discretionaryRequest.WorkPlanAllocationId);

        private WapBudgetContent _GetWapBudgetContent(int productionPlanId, int agencyId, DiscretionaryRequest discretionaryRequest, int? allocationId)
        {
            // Single throws when the production plan does not exist.
            var productionPlan = _context.ProductionPlans.Include(p => p.Report).Single(p => p.Id == productionPlanId);
            var allocations = _GetReleasedAllocations(productionPlanId);
            // An explicit allocation must be among the released ones, or the current allocation is
            // null.
            var currentAllocation = allocationId == null ? _wapBudgetSubmissionService.GetNewestAllocation(productionPlanId, allocations) : allocations.SingleOrDefault(a => a.Id == allocationId);
            int? currentAllocationId = currentAllocation?.Id;
            // Answers, info and additional funding rows are matched on the request id, including
            // null. The plan's own budget therefore never sees a request's rows, and a request
            // never sees the plan's rows or another request's.
            int? discretionaryRequestId = discretionaryRequest?.Id;
            // Submissions and agency amounts are read for every allocation of the plan, while
            // answers, info and funding answers are read only for the current allocation. Info
            // takes the highest id when several match; processed requests skip disposed ones and
            // are ordered by process date.
            return new WapBudgetContent
            {
                ForDiscretionaryBudget = discretionaryRequest != null,
                DiscretionaryRequest = discretionaryRequest,
                ContractNumber = _context.AgencyWapContractNumbers.Where(c => c.AgencyId == agencyId && c.ProductionPlanId == productionPlanId).Select(c => c.ContractNumber).FirstOrDefault() ?? "",
                Agency = _context.Agencies.Single(a => a.AgencyId == agencyId),
                Report = productionPlan.Report,
                FiscalYearString = productionPlan.Report.Name ?? "",
                ProductionPlan = productionPlan,
                WapBudgetAnswers = _context.WapBudgetAnswers.Where(a => a.ProductionPlanId == productionPlanId && a.AgencyId == agencyId && a.WorkPlanAllocationId == currentAllocationId && a.DiscretionaryRequestId == discretionaryRequestId).ToList(),
                WapBudgetCategories = _context.WapBudgetCategories.Include(c => c.WapBudgetItems).ThenInclude(i => i.WapBudgetItemDisabledColumns).Where(c => c.ProductionPlanId == productionPlanId).OrderBy(c => c.Order).ToList(),
                WapBudgetColumns = _context.WapBudgetColumns.Where(c => c.ProductionPlanId == productionPlanId).OrderBy(c => c.Order).ToList(),
                WapBudgetSubmissions = _context.WapBudgetSubmissions.Where(s => s.ProductionPlanId == productionPlanId && s.AgencyId == agencyId).ToList(),
                WorkPlanAllocations = allocations,
                CurrentAllocation = currentAllocation,
                ProcessedDiscretionaryRequests = _context.DiscretionaryRequests.Where(d => d.ProductionPlanId == productionPlanId && d.AgencyId == agencyId && !d.Disposed && d.Status == (int)DiscretionaryRequestStatus.Processed && d.Id != discretionaryRequestId).OrderBy(d => d.ProcessDate).ToList(),
                WorkPlanAllocationAgencyAmounts = _context.WorkPlanAllocationAgencyAmounts.Where(a => a.AgencyId == agencyId && a.WorkPlanAllocation.ProductionPlanId == productionPlanId).ToList(),
                WapBudgetInfo = _context.WapBudgetInfos.Where(i => i.ProductionPlanId == productionPlanId && i.AgencyId == agencyId && i.WorkPlanAllocationId == currentAllocationId && i.DiscretionaryRequestId == discretionaryRequestId).OrderByDescending(i => i.Id).FirstOrDefault(),
                AdditionalFundingAnswers = _context.AdditionalFundingAnswers.Where(a => a.ProductionPlanId == productionPlanId && a.AgencyId == agencyId && a.WorkPlanAllocationId == currentAllocationId && a.DiscretionaryRequestId == discretionaryRequestId).OrderBy(a => a.Id).ToList(),
            };
        }

        private static WapBudgetSubmission _GetSubmission(WapBudgetContent content) =>
            content.WapBudgetSubmissions.Where(s => s.WorkPlanAllocationId == content.CurrentAllocation?.Id).OrderByDescending(s => s.Id).FirstOrDefault();

        private WapBudgetViewModel _SaveWapBudgetInfo(SaveWapBudgetInfoDTO saveWapBudgetInfo, Func<WapBudgetContent> load, User user)
        {
            var content = load();
            var model = _GetWapBudgetViewModel(content, user);
            if (model.Readonly) return _Refused(model, _ReadonlyMessage);
            // Zero passes here; negative values are refused before anything changes.
            if (saveWapBudgetInfo.AverageCostPerUnit < 0) return _Refused(model, "The Average Cost Per Unit cannot be negative.");
            var info = content.WapBudgetInfo;
            if (info == null)
            {
                // CurrentAllocation is not null here, because a null allocation makes the model
                // read only and the method has already returned.
                info = new WapBudgetInfo { ProductionPlanId = content.ProductionPlan.Id, AgencyId = content.Agency.AgencyId, WorkPlanAllocationId = content.CurrentAllocation.Id, DiscretionaryRequestId = content.DiscretionaryRequest?.Id };
                _context.WapBudgetInfos.Add(info);
            }
            info.FundingReleaseNumber = saveWapBudgetInfo.FundingReleaseNumber;
            info.FundingReleaseDate = saveWapBudgetInfo.FundingReleaseDate;
            info.RevisionNumber = saveWapBudgetInfo.RevisionNumber;
            info.RevisionDate = saveWapBudgetInfo.RevisionDate;
            // Zero is stored as null, and the view reads null back as 0, so zero and unset cannot
            // be told apart.
            info.AverageCostPerUnit = saveWapBudgetInfo.AverageCostPerUnit == 0 ? null : saveWapBudgetInfo.AverageCostPerUnit;
            // Only funding answers that are sent are written; stored answers with other
            // identifiers stay as they are. A null list saves none.
            foreach (var answerDTO in saveWapBudgetInfo.AdditionalFundingAnswers ?? new List<AdditionalFundingAnswerDTO>())
            {
                // Answers are matched by IdentifierString; when several share one, only the first
                // is updated.
                var answer = content.AdditionalFundingAnswers.FirstOrDefault(a => a.IdentifierString == answerDTO.IdentifierString);
                if (answer == null)
                {
                    answer = new AdditionalFundingAnswer { IdentifierString = answerDTO.IdentifierString, AgencyId = info.AgencyId, ProductionPlanId = info.ProductionPlanId, WorkPlanAllocationId = info.WorkPlanAllocationId, DiscretionaryRequestId = info.DiscretionaryRequestId };
                    _context.AdditionalFundingAnswers.Add(answer);
                }
                answer.AnswerTypeInt = answerDTO.AnswerTypeInt;
                answer.AnswerTypeString = answerDTO.AnswerTypeString;
            }
            return _RecordSave(load, user);
        }

        /// <summary>
        /// Saves one line: every open data-entry column of it takes the amount sent, or none when
        /// none is sent. A negative amount is refused, and so is a raise that takes the budget
        /// total over the allocation total.
        /// </summary>
        private WapBudgetViewModel _SaveWapBudgetItem(SaveWapBudgetItemDTO saveWapBudgetItem, Func<WapBudgetContent> load, User user)
        {
            var content = load();
            var model = _GetWapBudgetViewModel(content, user);
            // The item is looked up only among this plan's categories, so an item id from
            // elsewhere is null and refused below.
            var item = content.WapBudgetCategories.SelectMany(c => c.WapBudgetItems).SingleOrDefault(i => i.Id == saveWapBudgetItem.WapBudgetItemId);
            var givenAnswers = saveWapBudgetItem.Answers ?? new List<SaveWapBudgetAnswerDTO>();
            if (model.Readonly) return _Refused(model, _ReadonlyMessage);
            bool isOther = item?.WapBudgetItemType == (int)WapBudgetItemType.OtherLineItem;
            // Only line items and "other" items take amounts, and an OtherIndex must be given for
            // "other" items and only for them. A line item sent with OtherIndex 0, for example, is
            // refused.
            if (item == null || (item.WapBudgetItemType != (int)WapBudgetItemType.LineItem && !isOther) || isOther != (saveWapBudgetItem.OtherIndex != null))
                return _Refused(model, "This budget line does not take amounts.");
            if (givenAnswers.Any(a => a.Answer < 0)) return _Refused(model, "Amounts cannot be negative.");

            // Open columns are the data-entry columns this item does not disable; amounts sent for
            // any other column are neither counted nor stored.
            var columns = content.WapBudgetColumns.Where(c => c.WapBudgetColumnType == (int)WapBudgetColumnType.DataEntry && !item.WapBudgetItemDisabledColumns.Any(d => d.WapBudgetColumnId == c.Id)).ToList();
            // This is the row's current total as shown in the view. An "other" index with no row
            // yet, such as a new one, counts as 0.
            int oldTotal = model.Categories.SelectMany(c => c.Items).Where(r => r.WapBudgetItemId == item.Id && r.OtherIndex == saveWapBudgetItem.OtherIndex).Sum(r => r.Total);
            // Only open columns that count in totals make up the new row total, matching how
            // _SetTotals adds a row.
            int newTotal = givenAnswers.Where(a => columns.Any(c => c.Id == a.WapBudgetColumnId && c.IncludeInTotals == true)).Sum(a => a.Answer);
            int newBudgetTotal = model.BudgetTotal - oldTotal + newTotal;
            // A lower or equal amount is always accepted, even on a budget already over. For
            // example, with 100,000 allocated and budgeted, a row going from 5,000 to 4,000 is
            // saved, while one going to 7,000 makes 102,000 and is refused.
            if (newTotal > oldTotal && newBudgetTotal > model.AllocationTotal)
                return _Refused(model, $"This amount would bring the budget total to ${newBudgetTotal:N0}, over the allocation total of ${model.AllocationTotal:N0}.");

            // For "other" rows the description is trimmed and stored on every column's answer; for
            // line items it is null.
            string otherText = isOther ? saveWapBudgetItem.OtherText?.Trim() ?? "" : null;
            foreach (var column in columns)
            {
                // A column left out of the request gets null, which clears an amount already
                // stored.
                int? given = givenAnswers.FirstOrDefault(a => a.WapBudgetColumnId == column.Id)?.Answer;
                // When duplicates exist, the newest by timestamp is updated and older ones stay;
                // the view also reads the newest first.
                var answer = content.WapBudgetAnswers.Where(a => a.WapBudgetItemId == item.Id && a.OtherIndex == saveWapBudgetItem.OtherIndex && a.WapBudgetColumnId == column.Id)
                    .OrderByDescending(a => a.Timestamp).FirstOrDefault();
                if (answer == null)
                {
                    // No new row is added when there is neither an amount nor a description to
                    // keep.
                    if (given == null && string.IsNullOrEmpty(otherText)) continue;
                    answer = new WapBudgetAnswer { ProductionPlanId = content.ProductionPlan.Id, AgencyId = content.Agency.AgencyId, WapBudgetItemId = item.Id, WapBudgetColumnId = column.Id, OtherIndex = saveWapBudgetItem.OtherIndex, DiscretionaryRequestId = content.DiscretionaryRequest?.Id, WorkPlanAllocationId = content.CurrentAllocation.Id };
                    _context.WapBudgetAnswers.Add(answer);
                }
                answer.Answer = given;
                answer.OtherText = otherText;
                answer.UserId = user.UserId;
                answer.Timestamp = DateTime.Now;
            }
            return _RecordSave(load, user);
        }

        /// <summary>
        /// After a save the budget's own submission (or its request) records who saved it, when,
        /// and whether the budget is now complete.
        /// </summary>
        private WapBudgetViewModel _RecordSave(Func<WapBudgetContent> load, User user)
        {
            // The edits are committed first, then reloaded, so the completeness recorded below
            // reflects them.
            _context.SaveChanges();
            var content = load();
            var model = _GetWapBudgetViewModel(content, user);
            // A request's budget is stamped on the request itself; it has no submission.
            if (content.ForDiscretionaryBudget)
            {
                content.DiscretionaryRequest.LastSaved = DateTime.Now;
                content.DiscretionaryRequest.LastSavedByUserId = user.UserId;
            }
            else
            {
                var submission = _GetSubmission(content);
                // The first save at an allocation creates an in-progress submission. It is also
                // added to the content's list so _GetSubmission finds it for the view returned
                // below.
                if (submission == null)
                {
                    submission = new WapBudgetSubmission { ProductionPlanId = content.ProductionPlan.Id, WorkPlanAllocationId = content.CurrentAllocation.Id, AgencyId = content.Agency.AgencyId, Status = (int)WorkPlanStatus.InProgress, DateCreated = DateTime.Now };
                    _context.WapBudgetSubmissions.Add(submission);
                    content.WapBudgetSubmissions.Add(submission);
                }
                submission.UserId = user.UserId;
                submission.LastSaved = DateTime.Now;
                // Completeness comes from the model built after the reload, so it includes this
                // save.
                submission.BudgetComplete = model.BudgetComplete;
            }
            _context.SaveChanges();
            // Building again picks up the new LastSaved for the save label.
            return _GetWapBudgetViewModel(content, user);
        }

        private WapBudgetViewModel _GetWapBudgetViewModel(WapBudgetContent content, User user)
        {
            var productionPlan = content.ProductionPlan;
            var discretionaryRequest = content.DiscretionaryRequest;
            var submission = _GetSubmission(content);
            int? status = submission?.Status;
            bool isSystemAdmin = user.IsUserType(UserTypeEnum.SystemAdministrator);
            var info = content.WapBudgetInfo;
            // Missing dates show as empty strings and a missing info row as empty fields with a
            // cost per unit of 0. Send back and process are offered only on plan budgets and only
            // to system administrators, and the file name joins the agency short name, plan name
            // and the request name or "Production Plan".
            var model = new WapBudgetViewModel
            {
                BudgetHeaderText = productionPlan.BudgetHeaderText ?? productionPlan.Name,
                ContractNumber = content.ContractNumber,
                DateSubmittedDisplay = (content.ForDiscretionaryBudget ? discretionaryRequest.DateSubmitted : submission?.DateSubmitted).ToShortDateString(""),
                ProgramStartDateDisplay = productionPlan.StartDate.ToShortDateString(""),
                ProgramEndDateDisplay = productionPlan.EndDate.ToShortDateString(""),
                MasterAgreementStartDateDisplay = productionPlan.MasterAgreementPeriodStartDate.ToShortDateString(""),
                MasterAgreementEndDateDisplay = productionPlan.MasterAgreementPeriodEndDate.ToShortDateString(""),
                FundingReleaseNumber = info?.FundingReleaseNumber ?? "",
                FundingReleaseDate = info?.FundingReleaseDate,
                FundingReleaseDateDisplay = info?.FundingReleaseDate.ToShortDateString("") ?? "",
                RevisionNumber = info?.RevisionNumber ?? "",
                RevisionDate = info?.RevisionDate,
                RevisionDateDisplay = info?.RevisionDate.ToShortDateString("") ?? "",
                AverageCostPerUnit = info?.AverageCostPerUnit ?? 0,
                AverageCostPerUnitMaxValue = productionPlan.AcpuMax,
                AverageCostPerUnitElementId = "wapBudgetAverageCostPerUnit",
                ProposedNumberOfUnitsElementId = "wapBudgetProposedNumberOfUnits",
                HealthAndSafetyPercentage = productionPlan.HealthAndSafteyPercentage ?? 0,
                HealthAndSafetyAverageCostPerUnitElementId = "wapBudgetHealthAndSafetyAverageCostPerUnit",
                MaxHealthAndSafetyCostPerUnitAllowedElementId = "wapBudgetMaxHealthAndSafetyCostPerUnitAllowed",
                MaxHealthAndSafetyBudgetAllowedElementId = "wapBudgetMaxHealthAndSafetyBudgetAllowed",
                Allocations = _GetAllocationViewModels(content),
                Columns = content.WapBudgetColumns.Select(c => new WapBudgetColumnViewModel { Id = c.Id, Name = c.Name, WapBudgetColumnType = c.WapBudgetColumnType ?? 0 }).ToList(),
                TotalColumnsInBudgetTable = content.WapBudgetColumns.Count + 4,
                BudgetComments = (content.ForDiscretionaryBudget ? discretionaryRequest.MelbenexComments : submission?.BudgetComments) ?? "",
                SaveFailedMessages = new List<string>(),
                LoggedInUserIsSystemAdmin = isSystemAdmin,
                SendBackAvailable = !content.ForDiscretionaryBudget && isSystemAdmin && (status == (int)WorkPlanStatus.Submitted || status == (int)WorkPlanStatus.Processed),
                ProcessAvailable = !content.ForDiscretionaryBudget && isSystemAdmin && status == (int)WorkPlanStatus.Submitted,
                IsProcessed = content.ForDiscretionaryBudget ? discretionaryRequest.Status == (int)DiscretionaryRequestStatus.Processed : status == (int)WorkPlanStatus.Processed,
                DiscretionaryRequestId = discretionaryRequest?.Id,
                Filename = $"{content.Agency.GetShortName((int)WorkTypeEnum.WAP)} {productionPlan.ShortName ?? productionPlan.Name} {(content.ForDiscretionaryBudget ? discretionaryRequest.Name : "Production Plan")}".FixFilename(),
                ReportName = content.FiscalYearString,
                AgencyName = content.Agency.AgencyName,
                AgencyId = content.Agency.AgencyId,
                LoggedInUserName = user.GetFullName(),
                AdditionalFundingAnswers = content.AdditionalFundingAnswers.Select(a => new AdditionalFundingAnswerDTO { Id = a.Id, IdentifierString = a.IdentifierString, AnswerTypeInt = a.AnswerTypeInt, AnswerTypeString = a.AnswerTypeString }).ToList(),
            };
            // For a plan budget, IsProcessed comes from the submission's status, so the submission
            // is not null when its LastSaved is read.
            model.ProcessedDate = !model.IsProcessed ? null : content.ForDiscretionaryBudget ? discretionaryRequest.ProcessDate : submission.LastSaved;
            // A request budget leaves the decision to the request service. A plan budget is also
            // read only at any allocation but the newest, compared by reference against an object
            // from the same allocations list.
            model.Readonly = content.CurrentAllocation == null || (content.ForDiscretionaryBudget
                ? _discretionaryRequestService.DiscretionaryRequestReadonly(discretionaryRequest, (int)WorkTypeEnum.WAP, user)
                : user.IsUserType(UserTypeEnum.AggregateReadonly) || user.AgencyId != content.Agency.AgencyId || status == (int)WorkPlanStatus.Submitted || status == (int)WorkPlanStatus.Processed
                  || content.CurrentAllocation != _wapBudgetSubmissionService.GetNewestAllocation(productionPlan.Id, content.WorkPlanAllocations));
            // The total covers every allocation shown, including processed requests and, in a
            // request's budget, the request itself.
            model.AllocationTotal = model.Allocations.Sum(a => a.Amount);

            // Shared with _GetItemRowViewModels, which appends entry rows only (never header or
            // sum rows) in category order; budget totals and completeness checks read it.
            var entries = new List<WapBudgetItemRowViewModel>();
            model.Categories = content.WapBudgetCategories.Select(c => new WapBudgetCategoryViewModel { Name = c.Name, WapBudgetCategoryType = c.WapBudgetCategoryType, Items = _GetItemRowViewModels(content, c, entries) }).ToList();
            var rows = model.Categories.SelectMany(c => c.Items).ToList();
            // Summing entries, not all rows, keeps sub totals and category totals from being
            // counted twice.
            model.BudgetTotal = entries.Sum(r => r.Total);
            model.CurrentBudgetAllocationTotal = entries.Sum(r => r.CurrentBudgetAllocationTotal);
            model.BudgetTotalMatchesAllocationTotal = model.BudgetTotal == model.AllocationTotal;
            // Without any current-budget value, every amount-changed display stays blank.
            bool hasCurrentBudget = content.WapBudgetAnswers.Any(a => a.CurrentBudgetAllocationAnswer != null);
            // Header rows have no cells and are skipped; sum rows get percentages too.
            foreach (var row in rows.Where(r => r.Answers.Count > 0))
            {
                // For example, a row of 2,500 in a 10,000 budget gets 25 and shows "25.00%". A
                // zero budget gives null and a blank display.
                int? percentage = model.BudgetTotal == 0 ? null : (int)Math.Round(row.Total * 100m / model.BudgetTotal);
                row.DoePercentageDisplay = model.BudgetTotal == 0 ? "" : (row.Total * 100m / model.BudgetTotal).ToString("0.00") + "%";
                row.Answers.Where(a => a.WapBudgetColumnType == (int)WapBudgetColumnType.DoeProgramPercentage).ToList().ForEach(a => a.Answer = percentage);
                int change = row.Total - row.CurrentBudgetAllocationTotal;
                // For example, 6,000 against a current 5,000 shows "+$1,000", and 4,000 shows
                // "-$1,000".
                row.TotalChangeDisplay = !hasCurrentBudget || change == 0 ? "" : (change > 0 ? "+$" : "-$") + Math.Abs(change).ToString("N0");
            }

            // Units come from the direct services total at the average cost per unit; health and
            // safety may take its percentage of the average cost for each of those units.
            int CategoryTotal(WapBudgetCategoryType type) => model.Categories.Where(c => c.WapBudgetCategoryType == (int)type).SelectMany(c => c.Items).Intersect(entries).Sum(r => r.Total);
            // Intersecting with entries keeps only entry rows, so sum rows in these categories are
            // not counted.
            int healthAndSafetyTotal = CategoryTotal(WapBudgetCategoryType.HealthAndSafety);
            // Units are only worked out with a positive cost per unit. For example, 70,000 of
            // direct services at 7,000 gives 10 units, and with a 10% health-and-safety percentage
            // the maximum is 700 per unit and 7,000 in all.
            model.ProposedNumberOfUnits = model.AverageCostPerUnit > 0 ? CategoryTotal(WapBudgetCategoryType.DirectServices) / model.AverageCostPerUnit : 0;
            model.HealthAndSafetyAverageCostPerUnit = model.ProposedNumberOfUnits > 0 ? healthAndSafetyTotal / model.ProposedNumberOfUnits : 0;
            model.MaxHealthAndSafetyCostPerUnitAllowed = (int)Math.Floor(model.AverageCostPerUnit * model.HealthAndSafetyPercentage / 100);
            model.MaxHealthAndSafetyBudgetAllowed = model.MaxHealthAndSafetyCostPerUnitAllowed * model.ProposedNumberOfUnits;
            // The maximum only applies when the plan sets a positive percentage.
            model.HealthAndSafetyBudgetExceedsAllowed = model.HealthAndSafetyPercentage > 0 && healthAndSafetyTotal > model.MaxHealthAndSafetyBudgetAllowed;
            // The cost per unit is required when the plan says so, or when any entry row has a
            // non-zero amount in a column flagged as needing it.
            model.AverageCostPerUnitRequired = productionPlan.AcpuRequired.IsTrue() || entries.Any(r => r.Answers.Any(a => a.AverageCostPerUnitRequiredIfDataIsPresent && a.Answer.GetValueOrDefault() != 0));
            // A missing required value is reported ahead of one over the maximum, so only one
            // message shows.
            model.AverageCostPerUnitErrorMessage = model.AverageCostPerUnitRequired && model.AverageCostPerUnit == 0 ? "The Average Cost Per Unit is required."
                : model.AverageCostPerUnitMaxValue != null && model.AverageCostPerUnit > model.AverageCostPerUnitMaxValue ? $"The Average Cost Per Unit may not be over ${model.AverageCostPerUnitMaxValue:N0}." : "";
            model.AverageCostPerUnitIsValid = model.AverageCostPerUnitErrorMessage == "";

            // Every reason is gathered, not just the first, and the save label lists them all.
            var incompleteReasons = new List<string>();
            if (content.CurrentAllocation == null) incompleteReasons.Add("No allocation has been released for this production plan.");
            if (!model.BudgetTotalMatchesAllocationTotal) incompleteReasons.Add($"The budget total (${model.BudgetTotal:N0}) does not match the allocation total (${model.AllocationTotal:N0}).");
            if (!model.AverageCostPerUnitIsValid) incompleteReasons.Add(model.AverageCostPerUnitErrorMessage);
            if (model.HealthAndSafetyBudgetExceedsAllowed) incompleteReasons.Add($"Health and safety (${healthAndSafetyTotal:N0}) is over the maximum allowed (${model.MaxHealthAndSafetyBudgetAllowed:N0}).");
            incompleteReasons.AddRange(entries.Where(r => !r.OtherTextIsValid).Select(r => $"{r.Name}: {r.OtherTextInvalidReason}"));
            // However many amounts are negative, only one message is added.
            if (entries.Any(r => r.Answers.Any(a => !a.IsValid))) incompleteReasons.Add("Amounts cannot be negative.");
            model.BudgetComplete = incompleteReasons.Count == 0;
            DateTime? lastSaved = content.ForDiscretionaryBudget ? discretionaryRequest.LastSaved : submission?.LastSaved;
            // For example, a saved budget with one mismatch reads "Last saved ... Incomplete: The
            // budget total ($90,000) does not match ...".
            model.SaveLabelText = (lastSaved == null ? "Not saved yet." : $"Last saved {lastSaved:g}.") + (model.BudgetComplete ? " The budget is complete." : " Incomplete: " + string.Join(" ", incompleteReasons));
            return model;
        }

        /// <summary>
        /// The allocations released up to the budget's own, then the agency's processed requests,
        /// then (in a request's budget) the request itself.
        /// </summary>
        private static List<WapBudgetAllocationViewModel> _GetAllocationViewModels(WapBudgetContent content)
        {
            WapBudgetAllocationViewModel Allocation(string name, int amount, DateTime? receivedDate) => new() { Name = name, Amount = amount, ReceivedDate = receivedDate, ReceivedDateDisplay = receivedDate.ToShortDateString("") };
            // Allocations are ordered by release date, with ties broken by id.
            var ordered = content.WorkPlanAllocations.OrderBy(a => a.ReleasedToAgenciesDate).ThenBy(a => a.Id).ToList();
            // With allocations A, B and C and the budget at B, A and B are shown. With no current
            // allocation IndexOf gives -1, so none are shown. Each amount sums this agency's
            // amounts for that allocation, or 0 when it has none.
            var allocations = ordered.Take(ordered.IndexOf(content.CurrentAllocation) + 1)
                .Select(a => Allocation(a.Title, content.WorkPlanAllocationAgencyAmounts.Where(x => x.WorkPlanAllocationId == a.Id).Sum(x => x.Amount), a.ReleasedToAgenciesDate)).ToList();
            // Only processed requests with a positive processed amount are listed.
            allocations.AddRange(content.ProcessedDiscretionaryRequests.Where(d => d.ProcessedAmount > 0).Select(d => Allocation(d.Name, d.ProcessedAmount.Value, d.ProcessDate)));
            var request = content.DiscretionaryRequest;
            // A processed request counts its processed amount and date; any other request counts
            // the amount asked for, with no date.
            if (request != null)
                allocations.Add(request.Status == (int)DiscretionaryRequestStatus.Processed ? Allocation(request.Name, request.ProcessedAmount ?? 0, request.ProcessDate) : Allocation(request.Name, request.Amount ?? 0, null));
            return allocations;
        }

        /// <summary>
        /// One row per line item, one per "other" row in use plus a blank one to add another, a
        /// header row, and sum rows: a sub total adds up the lines since the last header or sub
        /// total, a category total those of its category, a budget total every line so far. The
        /// "add other item" item has no row: the blank "other" row stands for it.
        /// </summary>
        private static List<WapBudgetItemRowViewModel> _GetItemRowViewModels(WapBudgetContent content, WapBudgetCategory category, List<WapBudgetItemRowViewModel> entries)
        {
            // The rows of this category are returned. entries spans all categories,
            // categoryEntries only this one, and subTotalEntries is cleared at each header and sub
            // total.
            var rows = new List<WapBudgetItemRowViewModel>();
            var categoryEntries = new List<WapBudgetItemRowViewModel>();
            var subTotalEntries = new List<WapBudgetItemRowViewModel>();
            void AddEntry(WapBudgetItem item, int? otherIndex, bool visible)
            {
                var row = _GetEntryRow(content, item, otherIndex, visible);
                rows.Add(row);
                entries.Add(row);
                categoryEntries.Add(row);
                subTotalEntries.Add(row);
            }
            foreach (var item in category.WapBudgetItems.OrderBy(i => i.Order))
            {
                switch ((WapBudgetItemType)item.WapBudgetItemType)
                {
                    case WapBudgetItemType.LineItem:
                    case WapBudgetItemType.NoDataEntryLineItem:
                        AddEntry(item, null, true);
                        break;
                    case WapBudgetItemType.OtherLineItem:
                        // An index is in use when any column has a non-zero amount or a
                        // description at it.
                        var otherIndexes = content.WapBudgetAnswers.Where(a => a.WapBudgetItemId == item.Id && a.OtherIndex != null && (a.Answer.GetValueOrDefault() != 0 || !string.IsNullOrWhiteSpace(a.OtherText)))
                            .Select(a => a.OtherIndex.Value).Distinct().OrderBy(i => i).ToList();
                        otherIndexes.ForEach(i => AddEntry(item, i, true));
                        // With indexes 0 and 2 in use, rows 0 and 2 are shown and a hidden blank
                        // row at 3 is added; with none in use, the blank row is 0.
                        AddEntry(item, otherIndexes.Count == 0 ? 0 : otherIndexes.Max() + 1, false);
                        // The hidden blank row is included in the checks; its empty description
                        // never counts as a duplicate.
                        var others = rows.Where(r => r.WapBudgetItemId == item.Id).ToList();
                        foreach (var other in others)
                        {
                            bool hasAmount = other.Answers.Any(a => a.Answer.GetValueOrDefault() != 0);
                            // A row with an amount needs a description. Descriptions must differ
                            // among this item's rows without regard to case, so "Tools" and
                            // "tools" are both marked invalid.
                            other.OtherTextInvalidReason = hasAmount && other.OtherText == "" ? "A description is required."
                                : other.OtherText != "" && others.Count(o => string.Equals(o.OtherText, other.OtherText, StringComparison.CurrentCultureIgnoreCase)) > 1 ? "Each description must be different." : "";
                            other.OtherTextIsValid = other.OtherTextInvalidReason == "";
                        }
                        break;
                    case WapBudgetItemType.CategorySubHeader:
                        // Clearing at a header makes the next sub total start after it.
                        subTotalEntries.Clear();
                        rows.Add(_GetSumRow(content, item, null));
                        break;
                    case WapBudgetItemType.SubTotal:
                        rows.Add(_GetSumRow(content, item, subTotalEntries));
                        subTotalEntries.Clear();
                        break;
                    case WapBudgetItemType.CategoryTotal:
                        // The category total is not reset by sub totals, so it covers every entry
                        // row of the category.
                        rows.Add(_GetSumRow(content, item, categoryEntries));
                        break;
                    case WapBudgetItemType.BudgetTotal:
                        // The budget total covers entry rows of this category and every earlier
                        // one, since entries is shared.
                        rows.Add(_GetSumRow(content, item, entries));
                        break;
                }
            }
            // The index is the row's position among all rows of the category, headers and sums
            // included.
            for (int i = 0; i < rows.Count; i++) rows[i].IndexWithinCategory = i;
            return rows;
        }

        private static WapBudgetItemRowViewModel _GetRow(WapBudgetItem item, int? otherIndex, bool visible)
        {
            // For example, item 12 at other index 3 gives "12_3"; a line item gives "12_", since a
            // null index adds nothing.
            string id = $"{item.Id}_{otherIndex}";
            return new WapBudgetItemRowViewModel
            {
                WapBudgetItemType = item.WapBudgetItemType, WapBudgetItemId = item.Id, Name = item.Name, OtherText = "", OtherIndex = otherIndex,
                OtherTextElementId = "wapBudgetOtherText_" + id, OtherTextIsValid = true, OtherTextInvalidReason = "", OtherRowIsVisible = visible,
                TotalElementId = "wapBudgetTotal_" + id, DoePercentageElementId = "wapBudgetDoePercentage_" + id, TotalChangeElementId = "wapBudgetTotalChange_" + id,
                DoePercentageDisplay = "", TotalChangeDisplay = "", Answers = new List<WapBudgetAnswerCellViewModel>(),
            };
        }

        /// <summary>
        /// A null amount counts as valid. Every column but a data-entry one is disabled, whatever
        /// is passed.
        /// </summary>
        private static WapBudgetAnswerCellViewModel _GetCell(WapBudgetColumn column, string elementId, int? answer, int? currentBudgetAllocationAnswer, bool disabled) => new()
        {
            WapBudgetColumnId = column.Id,
            WapBudgetColumnType = column.WapBudgetColumnType ?? 0,
            LabelText = column.Name,
            ElementId = elementId + "_" + column.Id,
            Answer = answer,
            CurrentBudgetAllocationAnswer = currentBudgetAllocationAnswer,
            IsValid = !(answer < 0),
            InvalidReason = answer < 0 ? "Amounts cannot be negative." : "",
            IsDisabled = disabled || column.WapBudgetColumnType != (int)WapBudgetColumnType.DataEntry,
            AverageCostPerUnitRequiredIfDataIsPresent = column.AcpuRequiredIfDataPresent.IsTrue(),
            IncludeInTotals = column.IncludeInTotals.IsTrue(),
            ShowFullBudgetTotal = column.ShowFullBudgetTotal.IsTrue(),
        };

        /// <summary>
        /// A row's total adds up its data-entry columns that count in totals; the total and
        /// amount-changed columns show it and its change from the current allocation's budget.
        /// </summary>
        private static void _SetTotals(WapBudgetItemRowViewModel row)
        {
            // For example, data-entry amounts of 3,000 and 2,000 against a current 4,000 give a
            // total of 5,000, and 1,000 in the amount-changed column.
            var counted = row.Answers.Where(a => a.WapBudgetColumnType == (int)WapBudgetColumnType.DataEntry && a.IncludeInTotals).ToList();
            row.Total = counted.Sum(a => a.Answer ?? 0);
            row.CurrentBudgetAllocationTotal = counted.Sum(a => a.CurrentBudgetAllocationAnswer ?? 0);
            row.Answers.Where(a => a.WapBudgetColumnType == (int)WapBudgetColumnType.Total).ToList().ForEach(a => a.Answer = row.Total);
            row.Answers.Where(a => a.WapBudgetColumnType == (int)WapBudgetColumnType.AdditionalFundingAmountChanged).ToList().ForEach(a => a.Answer = row.Total - row.CurrentBudgetAllocationTotal);
        }

        private static WapBudgetItemRowViewModel _GetEntryRow(WapBudgetContent content, WapBudgetItem item, int? otherIndex, bool visible)
        {
            var row = _GetRow(item, otherIndex, visible);
            // Newest first, so each column's FirstOrDefault takes the latest answer.
            var answers = content.WapBudgetAnswers.Where(a => a.WapBudgetItemId == item.Id && a.OtherIndex == otherIndex).OrderByDescending(a => a.Timestamp).ToList();
            bool noDataEntry = item.WapBudgetItemType == (int)WapBudgetItemType.NoDataEntryLineItem;
            // The description is the newest non-blank one among the row's answers.
            row.OtherText = otherIndex == null ? "" : answers.Select(a => a.OtherText).FirstOrDefault(t => !string.IsNullOrWhiteSpace(t)) ?? "";
            row.Answers = content.WapBudgetColumns.Select(c =>
            {
                // Columns other than data entry get no stored answer; _SetTotals and the
                // percentage step fill them.
                var answer = c.WapBudgetColumnType == (int)WapBudgetColumnType.DataEntry ? answers.FirstOrDefault(a => a.WapBudgetColumnId == c.Id) : null;
                return _GetCell(c, "wapBudgetAnswer_" + row.WapBudgetItemId + "_" + otherIndex, answer?.Answer, answer?.CurrentBudgetAllocationAnswer, noDataEntry || item.WapBudgetItemDisabledColumns.Any(d => d.WapBudgetColumnId == c.Id));
            }).ToList();
            _SetTotals(row);
            return row;
        }

        /// <summary>
        /// A header row (summed null) has no cells; a sum row adds up each column of the rows given.
        /// </summary>
        private static WapBudgetItemRowViewModel _GetSumRow(WapBudgetContent content, WapBudgetItem item, List<WapBudgetItemRowViewModel> summed)
        {
            var row = _GetRow(item, null, true);
            if (summed == null) return row;
            // Each column sums the same column of the given rows; Single needs each row to have
            // one cell per column, which entry rows have. Every cell of a sum row is disabled, and
            // _SetTotals then sets its total columns again from the summed amounts.
            row.Answers = content.WapBudgetColumns.Select(c => _GetCell(c, "wapBudgetAnswer_" + item.Id + "_",
                summed.Sum(r => r.Answers.Single(a => a.WapBudgetColumnId == c.Id).Answer ?? 0), summed.Sum(r => r.Answers.Single(a => a.WapBudgetColumnId == c.Id).CurrentBudgetAllocationAnswer ?? 0), true)).ToList();
            _SetTotals(row);
            return row;
        }
    }
}

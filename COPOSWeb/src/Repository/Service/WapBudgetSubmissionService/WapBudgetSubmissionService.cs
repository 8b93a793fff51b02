/*
 * Reads an agency's budget state for the newest released allocation and keeps copies of budget
 * data in step when a newer allocation is released. The public read helpers work on lists the
 * caller passes in, so already loaded rows can be reused; the write methods query the context and
 * save. Answers, info rows and additional funding answers are keyed by plan, agency, allocation
 * and request id, with a null request meaning the agency's own budget, and _CopyBudget and the
 * reassignment loops always move all three kinds together. Initializing a request first makes sure
 * the agency's own budget exists for the newest release, then copies it.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.Interface;

namespace COPOSWeb.Repository.Service.WapBudgetSubmissionService
{
    /// <summary>
    /// An agency's WAP budget and its submission are kept per released allocation of the
    /// production plan; the newest release (latest release date, then highest id) is the one in
    /// use. A budget for a newer release starts from the agency's budget for the one before, whose
    /// amounts it keeps as the current allocation's amounts; an additional funding request starts
    /// from the budget of the newest release.
    /// </summary>
    public class WapBudgetSubmissionService : IWapBudgetSubmissionService
    {
        private readonly COPOSWebContext _context;

        public WapBudgetSubmissionService(COPOSWebContext context)
        {
            _context = context;
        }

        public bool WapBudgetSubmissionIsComplete(int productionPlanId, int agencyId, List<WapBudgetSubmission> submissions, List<WorkPlanAllocation> allocations)
        {
            // Comparing with true turns a missing submission into false.
            return GetWapBudgetSubmissionForNewestAllocation(productionPlanId, agencyId, submissions, allocations)?.BudgetComplete == true;
        }

        public bool WapBudgetSubmissionIsProcessed(int productionPlanId, int agencyId, List<WapBudgetSubmission> submissions, List<WorkPlanAllocation> allocations)
        {
            // A missing submission, or any status other than Processed, gives false.
            return GetWapBudgetSubmissionForNewestAllocation(productionPlanId, agencyId, submissions, allocations)?.Status == (int)WorkPlanStatus.Processed;
        }

        /// <summary>
        /// With several submissions for the same release, the highest id wins.
        /// </summary>
        public WapBudgetSubmission GetWapBudgetSubmissionForNewestAllocation(int productionPlanId, int agencyId, List<WapBudgetSubmission> submissions, List<WorkPlanAllocation> allocations)
        {
            var newestAllocation = GetNewestAllocation(productionPlanId, allocations);
            // A plan with no released allocation has no current submission.
            if (newestAllocation == null) return null;
            return submissions.Where(s => s.ProductionPlanId == productionPlanId && s.AgencyId == agencyId && s.WorkPlanAllocationId == newestAllocation.Id)
                .OrderByDescending(s => s.Id).FirstOrDefault();
        }

        public WorkPlanAllocation GetNewestAllocation(int productionPlanId, List<WorkPlanAllocation> allocations)
        {
            // The released filter is applied here, so any list can be passed. Example: ids 3 and 5
            // with the same release date give 5, which also beats id 4 if 4 has an earlier date.
            return allocations.Where(a => a.ProductionPlanId == productionPlanId && a.ReleasedToAgencies == true)
                .OrderByDescending(a => a.ReleasedToAgenciesDate).ThenByDescending(a => a.Id).FirstOrDefault();
        }

        /// <summary>
        /// A request with no budget yet takes a copy of the agency's budget (amounts, header and
        /// additional funding answers) for the newest release, and that release's id.
        /// </summary>
        public void InitializeAdditionalFundingRequestWithNewestAllocationAnswers(DiscretionaryRequest discretionaryRequest)
        {
            // Requests without a production plan are left untouched.
            if (discretionaryRequest.ProductionPlanId == null) return;
            int productionPlanId = discretionaryRequest.ProductionPlanId.Value;
            var newestAllocation = _GetNewestAllocation(productionPlanId);
            if (newestAllocation == null) return;
            // Ensures the agency's own budget exists for the newest release, so there is something
            // to copy.
            InitializeWapBudgetAnswersForAllocationIfApplicable(productionPlanId, discretionaryRequest.AgencyId);
            // The allocation id is set even when the request already has answers.
            discretionaryRequest.WorkPlanAllocationId = newestAllocation.Id;
            // Only the presence of answers is checked; the copy goes from the agency's own budget
            // (null request) to this request under the same allocation.
            if (!_context.WapBudgetAnswers.Any(a => a.DiscretionaryRequestId == discretionaryRequest.Id))
                _CopyBudget(productionPlanId, discretionaryRequest.AgencyId, newestAllocation.Id, null, newestAllocation.Id, discretionaryRequest.Id);
            // One save commits the allocation id and all copied rows.
            _context.SaveChanges();
        }

        /// <summary>
        /// A request not yet processed moves its budget to the newest release when a newer one has
        /// come out since it was started.
        /// </summary>
        public void UpdateAdditionalFundingRequestAllocationIdIfApplicable(int discretionaryRequestId)
        {
            // Single throws for an unknown request id.
            var discretionaryRequest = _context.DiscretionaryRequests.Single(d => d.Id == discretionaryRequestId);
            if (discretionaryRequest.ProductionPlanId == null || discretionaryRequest.Status == (int)DiscretionaryRequestStatus.Processed) return;
            var newestAllocation = _GetNewestAllocation(discretionaryRequest.ProductionPlanId.Value);
            // Nothing changes when nothing is released or the request already points at the newest
            // release.
            if (newestAllocation == null || discretionaryRequest.WorkPlanAllocationId == newestAllocation.Id) return;
            // A request that was never tied to a release gets a full copy instead of a move.
            if (discretionaryRequest.WorkPlanAllocationId == null)
            {
                InitializeAdditionalFundingRequestWithNewestAllocationAnswers(discretionaryRequest);
                return;
            }
            // Rows are re-pointed, not copied, so their amounts, including the current allocation
            // amounts taken from the earlier release, stay as they were.
            foreach (var answer in _context.WapBudgetAnswers.Where(a => a.DiscretionaryRequestId == discretionaryRequestId)) answer.WorkPlanAllocationId = newestAllocation.Id;
            foreach (var info in _context.WapBudgetInfos.Where(i => i.DiscretionaryRequestId == discretionaryRequestId)) info.WorkPlanAllocationId = newestAllocation.Id;
            foreach (var answer in _context.AdditionalFundingAnswers.Where(a => a.DiscretionaryRequestId == discretionaryRequestId)) answer.WorkPlanAllocationId = newestAllocation.Id;
            discretionaryRequest.WorkPlanAllocationId = newestAllocation.Id;
            _context.SaveChanges();
        }

        /// <summary>
        /// When the agency has no budget for the newest release yet, its budget for the latest
        /// earlier release that has one is copied into it.
        /// </summary>
        public void InitializeWapBudgetAnswersForAllocationIfApplicable(int productionPlanId, int agencyId)
        {
            var allocations = _GetReleasedAllocations(productionPlanId);
            var newestAllocation = GetNewestAllocation(productionPlanId, allocations);
            if (newestAllocation == null) return;
            // Only the agency's own rows count here; request copies are excluded by the null
            // request id.
            var budgetAllocationIds = _context.WapBudgetAnswers.Where(a => a.ProductionPlanId == productionPlanId && a.AgencyId == agencyId && a.DiscretionaryRequestId == null)
                .Select(a => a.WorkPlanAllocationId).Distinct().ToList();
            // Either answers or an info row for the newest release counts as an existing budget,
            // and it is never overwritten.
            if (budgetAllocationIds.Contains(newestAllocation.Id)
                || _context.WapBudgetInfos.Any(i => i.ProductionPlanId == productionPlanId && i.AgencyId == agencyId && i.WorkPlanAllocationId == newestAllocation.Id && i.DiscretionaryRequestId == null)) return;
            // The source is the latest earlier release that has answers; answers tied to
            // allocations missing from the released list are ignored. Example: answers for
            // releases 3 and 4 with newest 6 copy from whichever of 3 and 4 was released later.
            var previousAllocation = allocations.Where(a => budgetAllocationIds.Contains(a.Id))
                .OrderByDescending(a => a.ReleasedToAgenciesDate).ThenByDescending(a => a.Id).FirstOrDefault();
            // With no earlier budget the new release starts empty.
            if (previousAllocation == null) return;
            _CopyBudget(productionPlanId, agencyId, previousAllocation.Id, null, newestAllocation.Id, null);
            _context.SaveChanges();
        }

        public void SetWapBudgetSubmissionToInProgresForNewestAllocation(int agencyId, int productionPlanId)
        {
            // Loads only this agency's submissions, then reuses the list-based lookup.
            var submission = GetWapBudgetSubmissionForNewestAllocation(productionPlanId, agencyId,
                _context.WapBudgetSubmissions.Where(s => s.ProductionPlanId == productionPlanId && s.AgencyId == agencyId).ToList(), _GetReleasedAllocations(productionPlanId));
            if (submission == null) return;
            submission.Status = (int)WorkPlanStatus.InProgress;
            _context.SaveChanges();
        }

        /// <summary>
        /// Only released allocations of the plan; these feed every newest-release choice in this
        /// class.
        /// </summary>
        private List<WorkPlanAllocation> _GetReleasedAllocations(int productionPlanId) =>
            _context.WorkPlanAllocations.Where(w => w.ReleasedToAgencies == true && w.ProductionPlanId == productionPlanId).ToList();

        private WorkPlanAllocation _GetNewestAllocation(int productionPlanId) => GetNewestAllocation(productionPlanId, _GetReleasedAllocations(productionPlanId));

        /// <summary>
        /// Copies one budget (of an allocation, and of a request or the agency's own) into another;
        /// the amounts copied become the copy's current allocation amounts.
        /// </summary>
        private void _CopyBudget(int productionPlanId, int agencyId, int fromAllocationId, int? fromRequestId, int toAllocationId, int? toRequestId)
        {
            // The copied amount fills both Answer and CurrentBudgetAllocationAnswer; the user id
            // is kept and the timestamp becomes now.
            var answers = _context.WapBudgetAnswers.Where(a => a.ProductionPlanId == productionPlanId && a.AgencyId == agencyId && a.WorkPlanAllocationId == fromAllocationId && a.DiscretionaryRequestId == fromRequestId).ToList();
            _context.WapBudgetAnswers.AddRange(answers.Select(a => new WapBudgetAnswer
            {
                ProductionPlanId = productionPlanId, AgencyId = agencyId, WapBudgetItemId = a.WapBudgetItemId, WapBudgetColumnId = a.WapBudgetColumnId, OtherIndex = a.OtherIndex, OtherText = a.OtherText,
                Answer = a.Answer, CurrentBudgetAllocationAnswer = a.Answer, UserId = a.UserId, Timestamp = DateTime.Now, WorkPlanAllocationId = toAllocationId, DiscretionaryRequestId = toRequestId,
            }));
            // Only the newest info row of the source is copied.
            var info = _context.WapBudgetInfos.Where(i => i.ProductionPlanId == productionPlanId && i.AgencyId == agencyId && i.WorkPlanAllocationId == fromAllocationId && i.DiscretionaryRequestId == fromRequestId)
                .OrderByDescending(i => i.Id).FirstOrDefault();
            if (info != null)
                _context.WapBudgetInfos.Add(new WapBudgetInfo
                {
                    ProductionPlanId = productionPlanId, AgencyId = agencyId, FundingReleaseNumber = info.FundingReleaseNumber, FundingReleaseDate = info.FundingReleaseDate, RevisionNumber = info.RevisionNumber,
                    RevisionDate = info.RevisionDate, AverageCostPerUnit = info.AverageCostPerUnit, WorkPlanAllocationId = toAllocationId, DiscretionaryRequestId = toRequestId,
                });
            // Nothing is saved here; the callers' SaveChanges commits the copied rows together
            // with their other changes.
            _context.AdditionalFundingAnswers.AddRange(_context.AdditionalFundingAnswers
                .Where(a => a.ProductionPlanId == productionPlanId && a.AgencyId == agencyId && a.WorkPlanAllocationId == fromAllocationId && a.DiscretionaryRequestId == fromRequestId).ToList()
                .Select(a => new AdditionalFundingAnswer { IdentifierString = a.IdentifierString, AgencyId = agencyId, ProductionPlanId = productionPlanId, AnswerTypeInt = a.AnswerTypeInt, AnswerTypeString = a.AnswerTypeString, WorkPlanAllocationId = toAllocationId, DiscretionaryRequestId = toRequestId }));
        }
    }
}

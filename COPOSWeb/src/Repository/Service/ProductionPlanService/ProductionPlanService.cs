/*
 * Builds the review lists for a production plan's agency work plans, and copies a processed
 * discretionary request's budget answers into the plan's regular budget answers. The review path
 * loads the plan's released allocations, budget submissions and documents once. It then sorts each
 * active WAP agency into submitted, processed or in-progress lists, based on the submission that
 * _wapBudgetSubmissionService picks for the newest allocation. The apply path collects the
 * distinct budget item and other-index pairs among the request's answers. For each pair it calls
 * the private helper, which updates or adds answers that have no discretionary request id and then
 * saves.
 */
using COPOSWeb.Enums;
using COPOSWeb.ExtensionMethods;
using COPOSWeb.Models;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.WorkPlan;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.ProductionPlanService
{
    public partial class ProductionPlanService : IProductionPlanService
    {
        /// <summary>
        /// Returns one WorkPlanViewModel per qualifying agency, each placed in exactly one of the
        /// three lists, or in none when its submission status matches no case below. The production
        /// plan is read only for its ShortName.
        /// </summary>
        public ReviewAgencyWorkPlansViewModel GetReviewProductionPlansViewModel(int productionPlanId, User user)
        {
            // db query
            ProductionPlan productionPlan = _context.ProductionPlans.Where(p => p.Id == productionPlanId).FirstOrDefault();

            // Only allocations released to agencies count. The list is handed to the submission
            // service, which picks the submission tied to the newest allocation.
            List<WorkPlanAllocation> newestAllocations = _context.WorkPlanAllocations
                .Where(w => w.ReleasedToAgencies == true)
                .Where(w => w.ProductionPlanId == productionPlanId).ToList();

            // ProcessorUser is included so the Processed case can read the processor's name from
            // the loaded entity.
            List<WapBudgetSubmission> allWapBudgetSubmissions = _context.WapBudgetSubmissions.Where(w => w.ProductionPlanId == productionPlanId).Include(w => w.ProcessorUser).ToList();

            // The query is deferred and runs when the foreach enumerates it. It keeps WAP agencies
            // that are not disposed (null counts as not disposed) and skips AgencyId 5.
            // WeatherizationMonitor is included for the program specialist name.
            var agencies = _context.Agencies.Include(a => a.WeatherizationMonitor).Where(a => a.AgencyId != 5).Where(a => a.Disposed == null || a.Disposed == false).Where(a => a.AgencyWorkTypes.Any(a => a.WorkTypeId == (int)WorkTypeEnum.WAP));

            // All of the plan's documents are loaded once and then filtered per agency in memory
            // for PastSubmissions.
            List<OsDocument> documents = _context.OsDocuments.Where(d => d.ProductionPlanSubmittedId == productionPlanId).ToList();

            ReviewAgencyWorkPlansViewModel model = new ReviewAgencyWorkPlansViewModel()
            {
                SubmittedWorkPlans = new List<WorkPlanViewModel>(),
                ProcessedWorkPlans = new List<WorkPlanViewModel>(),
                InProgressWorkPlans = new List<WorkPlanViewModel>(),
                PlanName = productionPlan.ShortName
            };
            // Agencies are ordered by ShortText, although the row shows WAPShortText as
            // AgencyName.
            foreach (Agency agency in agencies.OrderBy(a => a.ShortText))
            {
                // Stays empty when the agency has no monitor assigned.
                string programSpecialistName = "";
                if (agency.WeatherizationMonitor != null) programSpecialistName = agency.WeatherizationMonitor.GetFullName();

                WorkPlanViewModel workPlan = new WorkPlanViewModel()
                {
                    AgencyName = agency.WAPShortText,
                    AgencyFullName = agency.AgencyName,
                    AgencyId = agency.AgencyId,
                    ProgramSpecialistName = programSpecialistName,
                    SubmissionDate = null,
                    Status = "Not Started",
                    Started = false,
                    ProcessorName = "",
                };

                // submitted / past submissions
                workPlan.PastSubmissions = documents.Where(d => d.AgencyId == agency.AgencyId)
                                            .Select(d => new WorkPlanDocumentViewModel { DocumentId = d.DocumentId, UploadDate = d.UploadDate }).ToList();

                // The preloaded submissions and allocations are passed in, so the selection needs
                // no further submission query per agency. A null result means the agency has no
                // submission for that allocation.
                WapBudgetSubmission lastWapBudgetSubmission = _wapBudgetSubmissionService.GetWapBudgetSubmissionForNewestAllocation(productionPlanId, agency.AgencyId, allWapBudgetSubmissions, newestAllocations);
                if (lastWapBudgetSubmission == null)
                {
                    // An agency without a submission keeps the "Not Started" status but is listed
                    // with the in-progress plans.
                    model.InProgressWorkPlans.Add(workPlan);
                }
                else
                {
                    workPlan.Started = true;
                    workPlan.SubmissionDate = lastWapBudgetSubmission.DateSubmitted;
                    // Status is stored as an int and compared against the enum values. An
                    // unmatched value leaves the row marked Started with status "Not Started" and
                    // adds it to no list.
                    switch (lastWapBudgetSubmission.Status)
                    {
                        // A submission sent in but not yet reviewed is shown as "Submitted".
                        case (int)WorkPlanStatus.Submitted:
                            workPlan.Status = "Submitted";
                            model.SubmittedWorkPlans.Add(workPlan);
                            break;
                        case (int)WorkPlanStatus.SentBack:
                            workPlan.Status = "In Progress (Sent Back)";
                            model.InProgressWorkPlans.Add(workPlan);
                            break;
                        case (int)WorkPlanStatus.Processed:
                            // This text remains when the submission has no processor user
                            // attached.
                            workPlan.ProcessorName = "No funds allocated. Production Plan Processed";
                            if (lastWapBudgetSubmission.ProcessorUser != null)
                                workPlan.ProcessorName = lastWapBudgetSubmission.ProcessorUser.GetFullName();
                            workPlan.Status = "Processed";
                            model.ProcessedWorkPlans.Add(workPlan);
                            break;
                        case (int)WorkPlanStatus.InProgress:
                            workPlan.Status = "In Progress";
                            model.InProgressWorkPlans.Add(workPlan);
                            break;
                    }
                }
            }
            return model;
        }
        /// <summary>
        /// Copies one budget item's discretionary answers for one other index into the agency's
        /// regular answers (DiscretionaryRequestId null) on the newest released allocation. It
        /// returns false without saving when the request has no non-zero answers for that item and
        /// index. Otherwise it updates or adds rows and saves once.
        /// </summary>
        private bool _ApplyDiscretionaryAnswerBudgetToProductionPlanBudget(int discretionaryRequestId, int productionPlanId, int wapBudgetItemId, int? otherIndex, int agencyId)
        {
            List<WorkPlanAllocation> newestAllocations = _context.WorkPlanAllocations
                .Where(w => w.ReleasedToAgencies == true)
                .Where(w => w.ProductionPlanId == productionPlanId).ToList();
            WorkPlanAllocation newestAllocation = _wapBudgetSubmissionService.GetNewestAllocation(productionPlanId, newestAllocations);

            // Regular answers are filtered by plan as well as agency and allocation. The
            // discretionary query below relies on the request id instead of the plan.
            var processedQuery = _context.WapBudgetAnswers.Where(a => a.AgencyId == agencyId)
                                                          .Where(a => a.WorkPlanAllocationId == newestAllocation.Id)
                                                          .Where(a => a.ProductionPlanId == productionPlanId);

            // Holds every regular answer for this item across all other indexes. The branches
            // below narrow it by index and column.
            List<WapBudgetAnswer> processedAnswers = processedQuery.Where(a => a.DiscretionaryRequestId == null)
                                                                  .Where(a => a.WapBudgetItemId == wapBudgetItemId).ToList();

            // Null and zero answers are excluded, so a blank or zero entry in the request never
            // overwrites or creates a regular answer.
            List<WapBudgetAnswer> discretionaryAnswers = _context.WapBudgetAnswers.Where(a => a.AgencyId == agencyId)
                                                        .Where(a => a.WorkPlanAllocationId == newestAllocation.Id)
                                                        .Where(a => a.DiscretionaryRequestId == discretionaryRequestId)
                                                        .Where(a => a.WapBudgetItemId == wapBudgetItemId)
                                                        .Where(a => a.Answer != null)
                                                        .Where(a => a.Answer != 0)
                                                        .Where(a => a.OtherIndex == otherIndex).ToList();

            if (discretionaryAnswers.Count == 0) return false;
            // A null otherIndex means a standard budget line. Each discretionary answer is matched
            // by column to the newest regular answer that also has a null index.
            if (otherIndex == null)
            {
                foreach (WapBudgetAnswer dAnswer in discretionaryAnswers)
                {
                    WapBudgetAnswer processedAnswer = processedAnswers.Where(a => a.OtherIndex == null)
                                                                         .Where(a => a.WapBudgetColumnId == dAnswer.WapBudgetColumnId)
                                                                         .OrderByDescending(a => a.Timestamp).FirstOrDefault();
                    if (processedAnswer != null)
                    {

                        processedAnswer.Answer = dAnswer.Answer ?? 0;
                        processedAnswer.UserId = dAnswer.UserId;
                        processedAnswer.Timestamp = DateTime.Now;
                    }
                    else
                    {
                        // No regular answer exists for this column yet, so a new row is created on
                        // the newest allocation.
                        _context.WapBudgetAnswers.Add(new WapBudgetAnswer
                        {
                            ProductionPlanId = productionPlanId,
                            AgencyId = agencyId,
                            WapBudgetItemId = dAnswer.WapBudgetItemId,
                            WapBudgetColumnId = dAnswer.WapBudgetColumnId,
                            DiscretionaryRequestId = null,
                            OtherIndex = otherIndex,
                            OtherText = dAnswer.OtherText,
                            Answer = dAnswer.Answer,
                            UserId = dAnswer.UserId,
                            Timestamp = DateTime.Now,
                            WorkPlanAllocationId = newestAllocation.Id
                        });
                    }
                }
            }
            else
            {
                // Other-line indexes are not shared between the request and the regular budget.
                // The target index is found by matching the first discretionary answer's
                // OtherText, ignoring case, or else taken as the next free index.
                int pOtherIndex = 0;
                string otherText = discretionaryAnswers.First().OtherText;
                // The match can be a row with a null OtherIndex. In that case the next-free-index
                // branch is used.
                var matchingOtherText = processedAnswers.Where(a => string.Equals(a.OtherText, otherText, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
                if (matchingOtherText != null && matchingOtherText.OtherIndex != null)
                {
                    pOtherIndex = matchingOtherText.OtherIndex.Value;
                }
                else
                {
                    // Only indexes whose rows carry text count. For example, existing indexes {0,
                    // 2} give pOtherIndex 3, and no indexes give 0.
                    List<int> otherIndexes = processedAnswers.Where(a => a.OtherIndex != null)
                                                            .Where(a => !a.OtherText.IsNullOrEmptyString())
                                                            .Select(a => a.OtherIndex.Value).Distinct().ToList();
                    if (otherIndexes.Count == 0) pOtherIndex = 0;
                    else pOtherIndex = otherIndexes.Max() + 1;
                }

                foreach (WapBudgetAnswer dAnswer in discretionaryAnswers)
                {
                    // The newest regular answer at the resolved index and the same column is
                    // updated. Other columns at that index are left unchanged.
                    WapBudgetAnswer processedAnswer = processedAnswers.Where(a => a.OtherIndex == pOtherIndex)
                                                                         .Where(a => a.WapBudgetColumnId == dAnswer.WapBudgetColumnId)
                                                                         .OrderByDescending(a => a.Timestamp).FirstOrDefault();
                    if (processedAnswer != null)
                    {
                        processedAnswer.Answer = dAnswer.Answer ?? 0;
                        // OtherText is copied too, so the regular line takes the request's
                        // wording, including its letter case.
                        processedAnswer.OtherText = dAnswer.OtherText;
                        processedAnswer.UserId = dAnswer.UserId;
                        processedAnswer.Timestamp = DateTime.Now;
                    }
                    else
                    {
                        _context.WapBudgetAnswers.Add(new WapBudgetAnswer
                        {
                            ProductionPlanId = productionPlanId,
                            AgencyId = agencyId,
                            WapBudgetItemId = dAnswer.WapBudgetItemId,
                            WapBudgetColumnId = dAnswer.WapBudgetColumnId,
                            DiscretionaryRequestId = null,
                            OtherIndex = pOtherIndex,
                            OtherText = dAnswer.OtherText,
                            Answer = dAnswer.Answer,
                            UserId = dAnswer.UserId,
                            Timestamp = DateTime.Now,
                            WorkPlanAllocationId = newestAllocation.Id
                        });
                    }
                }
            }
            // Updates to tracked entities and the new rows are written together in one save.
            _context.SaveChanges();
            return true;
        }

        /// <summary>
        /// Returns false only when the request has no production plan. Otherwise it returns true
        /// even if no pair produced a change. Single throws when no request has the given id.
        /// </summary>
        public bool ApplyProcessedDiscretionaryRequestAnswersToBudget(int discretionaryRequestId)
        {
            DiscretionaryRequest discretionaryRequest = _context.DiscretionaryRequests.Single(d => d.Id == discretionaryRequestId);
            if (discretionaryRequest.ProductionPlanId == null) return false;


            // Uses the same released-allocation selection as the helper, so both resolve the same
            // newest allocation.
            List<WorkPlanAllocation> newestAllocations = _context.WorkPlanAllocations
                .Where(w => w.ReleasedToAgencies == true)
                .Where(w => w.ProductionPlanId == discretionaryRequest.ProductionPlanId).ToList();
            WorkPlanAllocation newestAllocation = _wapBudgetSubmissionService.GetNewestAllocation(discretionaryRequest.ProductionPlanId.Value, newestAllocations);

            List<WapBudgetAnswer> allDiscretionaryAnswers = _context.WapBudgetAnswers.Where(a => a.WorkPlanAllocationId == newestAllocation.Id)
                                                                       .Where(a => a.AgencyId == discretionaryRequest.AgencyId)
                                                                       .Where(a => a.DiscretionaryRequestId == discretionaryRequestId)
                                                                       .Where(a => a.Answer != null).ToList();
            List<WapBudgetAnswer> allProcessedAnswers = _context.WapBudgetAnswers.Where(a => a.WorkPlanAllocationId == newestAllocation.Id)
                                                                               .Where(a => a.DiscretionaryRequestId == null)
                                                                               .Where(a => a.ProductionPlanId == discretionaryRequest.ProductionPlanId)
                                                                               .Where(a => a.AgencyId == discretionaryRequest.AgencyId).ToList();
            // Tuples compare by value, so Distinct leaves one entry per item and index. For
            // example, answers for item 7 in two columns with a null index, plus item 7 at index
            // 1, give (7, null) and (7, 1), and so two helper calls.
            List<(int? WapBudgetItemId, int? OtherIndex)> budgetItemOtherIndexes = allDiscretionaryAnswers.Select(a => (a.WapBudgetItemId, a.OtherIndex)).Distinct().ToList();
            foreach ((int? WapBudgetItemId, int? OtherIndex) in budgetItemOtherIndexes)
            {
                // Each call queries again and saves on its own. Its boolean result is not used
                // here.
                _ApplyDiscretionaryAnswerBudgetToProductionPlanBudget(discretionaryRequestId, discretionaryRequest.ProductionPlanId.Value, WapBudgetItemId.Value, OtherIndex, discretionaryRequest.AgencyId);
            }
            return true;
        }
    }
}

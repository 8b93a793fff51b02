/*
 * Decides WAP budget submission state for a production plan and agency. The checks look at the
 * submissions and allocations lists the caller passes in, and the answer is tied to the newest
 * allocation. Other members prepare additional funding requests and budget answers from that
 * allocation, or reset its submission to in progress.
 */
namespace COPOSWeb.Repository.Interface;

public interface IWapBudgetSubmissionService
{
    /// <summary>
    /// The caller loads the submission and allocation lists and passes them in, so the checks run
    /// on them rather than on a fresh load.
    /// </summary>
    public bool WapBudgetSubmissionIsComplete(int productionPlanId, int agencyId, List<WapBudgetSubmission> submissions, List<WorkPlanAllocation> allocations);
    public bool WapBudgetSubmissionIsProcessed(int productionPlanId, int agencyId, List<WapBudgetSubmission> submissions, List<WorkPlanAllocation> allocations);
    public WapBudgetSubmission GetWapBudgetSubmissionForNewestAllocation(int productionPlanId, int agencyId, List<WapBudgetSubmission> submissions, List<WorkPlanAllocation> allocations);
    /// <summary>
    /// Picks the newest allocation for the production plan from the list given.
    /// </summary>
    public WorkPlanAllocation GetNewestAllocation(int productionPlanId, List<WorkPlanAllocation> allocations);
    public void InitializeAdditionalFundingRequestWithNewestAllocationAnswers(DiscretionaryRequest discretionaryRequest);
    public void UpdateAdditionalFundingRequestAllocationIdIfApplicable(int discretionaryRequestId);
    /// <summary>
    /// Initializes budget answers only when the method's own conditions apply, so calling it may
    /// change nothing.
    /// </summary>
    public void InitializeWapBudgetAnswersForAllocationIfApplicable(int productionPlanId, int agencyId);
    public void SetWapBudgetSubmissionToInProgresForNewestAllocation(int agencyId, int productionPlanId);
}

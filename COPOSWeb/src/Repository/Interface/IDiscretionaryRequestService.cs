/*
 * A contract for discretionary requests in three groups. The first covers each request's
 * lifecycle: view, autosave, save, submit, process, deny, documents, and dispose and restore. The
 * second manages discretionary request questions. The third holds maintenance calls that insert or
 * migrate data. Most request calls take a WapBudgetViewModel along with the user and return
 * DiscretionaryRequestViewModel, so the caller supplies budget data on each of them.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel;
using COPOSWeb.Repository.ViewModel.DiscretionaryRequest;

namespace COPOSWeb.Repository.Interface
{
    public interface IDiscretionaryRequestService
    {
        ManageDiscretionaryRequestsViewModel GetManageDiscretionaryRequestViewModel(int reportId, int? productionPlanId, int? agencyId, User user);
        DiscretionaryRequestDocumentsViewModel GetDiscretionaryRequestDocumentsViewModel(int reportId, int? agencyId, User user);
        /// <summary>
        /// productionPlanId is nullable here, as it is in the manage and review calls.
        /// </summary>
        DiscretionaryRequestViewModel GetDiscretionaryRequestViewModel(int discretionaryRequestId, int reportId, int? productionPlanId, WapBudgetViewModel wapBudgetViewModel, User user);
        /// <summary>
        /// AutoSave and Save take the same DTO, but only Save returns
        /// SaveDiscretionaryRequestViewModel.
        /// </summary>
        DiscretionaryRequestViewModel AutoSaveDiscretionaryRequest(SaveDiscretionaryRequestDTO saveDiscretionaryRequest, WapBudgetViewModel wapBudgetViewModel, User user);
        SaveDiscretionaryRequestViewModel SaveDiscretionaryRequest(SaveDiscretionaryRequestDTO saveDiscretionaryRequest, WapBudgetViewModel wapBudgetViewModel, User user);
        /// <summary>
        /// Submit needs only the request id, while process and deny each take their own DTO.
        /// </summary>
        DiscretionaryRequestViewModel SubmitDiscretionaryRequest(int discretionaryRequestId, WapBudgetViewModel wapBudgetViewModel, User user);
        DiscretionaryRequestViewModel ProcessDiscretionaryRequest(ProcessDiscretionaryRequestDTO processDiscretionaryRequest, WapBudgetViewModel wapBudgetViewModel, User user);
        DiscretionaryRequestViewModel DenyDiscretionaryRequest(DenyDiscretionaryRequestDTO denyDiscretionaryRequest, WapBudgetViewModel wapBudgetViewModel, User user);
        DiscretionaryRequestViewModel AddDocument(int discretionaryRequestId, int documentId, WapBudgetViewModel wapBudgetViewModel, User user);
        DiscretionaryRequestViewModel RemoveDocument(int discretionaryRequestId, int documentId, WapBudgetViewModel wapBudgetViewModel, User user);
        /// <summary>
        /// Dispose and restore take no budget model and return nothing.
        /// </summary>
        void DisposeDiscretionaryRequest(int discretionaryRequestId, User user);
        void RestoreDiscretionaryRequest(int discretionaryRequestId, User user);
        /// <summary>
        /// Checks a request entity rather than an id, together with the work type and the user.
        /// </summary>
        bool DiscretionaryRequestReadonly(DiscretionaryRequest discretionaryRequest, int workTypeId, User LoggedInUser);
        ReviewDiscretionaryRequestsViewModel GetReviewDiscretionaryRequestsViewModel(int reportId, int? productionPlanId, User user);

        ManageDiscretionaryQuestionsViewModel GetManageDiscretionaryQuestionsViewModel(int reportId, User user);
        bool SaveDiscretionaryRequestQuestion(DiscretionaryRequestQuestionDTO discretionaryRequestQuestion, User user);
        bool SetDiscretionaryRequestQuestionDisposed(int discretionaryRequestQuestionId, bool disposed, User user);
        /// <summary>
        /// up chooses the move direction as a bool. The save, dispose and move calls for questions
        /// all return a bool.
        /// </summary>
        bool MoveDiscretionaryRequestQuestion(int discretionaryRequestQuestionId, bool up, User user);

        /// <summary>
        /// The production plan id this returns is nullable.
        /// </summary>
        int? GetDiscretionaryRequestProductionPlanId(int discretionaryRequestId);
        /// <summary>
        /// Returns an int and, unlike the view-model calls, takes a required productionPlanId and
        /// no user.
        /// </summary>
        int InsertDiscretionaryRequestForSavingAdditionalFundingBudget(int agencyId, int reportId, int productionPlanId);
        bool InsertQuestionnaireDiscretionaryRequests(int reportId, User user);
        bool MigrateToNewDiscretionaryRequestSchema(User user);
    }
}

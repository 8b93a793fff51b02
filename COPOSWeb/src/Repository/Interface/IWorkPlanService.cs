/*
 * Declares the work plan operations, grouped around four sections: community action plan, budget,
 * enrollment goals and subcontractors. Each section has a Get that builds its view model, Update
 * calls that return the same view model type, a Save that returns SaveWorkPlanViewModel, and an
 * Add...Comments call that returns WorkPlanSendBackViewModel. Nearly every member takes the
 * caller's login Guid, but GetWorkPlanSubmission and UpdateQuestionnaireAndWorkPlanSubcontractors
 * do not.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.WorkPlan;

namespace COPOSWeb.Repository.Interface
{
    public interface IWorkPlanService
    {
        /// <summary>
        /// agencyId is nullable here and in the other getters that take int?, while the comment and
        /// process calls below take a plain int and so always name one agency.
        /// </summary>
        CommunityActionPlanViewModel GetCommunityActionPlanViewModel(int reportId, int? agencyId, Guid userLoginGuid);
        CommunityActionPlanViewModel UpdateCommunityActionPlanAnswer(UpdateCommunityActionPlanAnswerDTO updateCommunityActionPlanAnswer, Guid userLoginGuid);
        CommunityActionPlanViewModel UpdateCommunityActionPlanQuestionAnswer(UpdateCommunityActionPlanQuestionAnswerDTO updateCommunityActionPlanQuestionAnswer, Guid userLoginGuid);
        BudgetViewModel GetBudgetViewModel(int reportId, int? agencyId, Guid userLoginGuid);
        BudgetViewModel UpdateBudgetItem(UpdateBudgetItemDTO updateBudgetItem, Guid userLoginGuid);
        /// <summary>
        /// Unlike the other section getters, this one takes its arguments wrapped in a
        /// GetEnrollmentGoalsDTO rather than as a report id and an optional agency id.
        /// </summary>
        EnrollmentGoalsViewModel GetEnrollmentGoalsViewModel(GetEnrollmentGoalsDTO getEnrollmentGoals, Guid userLoginGuid);
        EnrollmentGoalsViewModel UpdateEnrollmentGoal(UpdateEnrollmentGoalDTO updateEnrollmentGoal, Guid userLoginGuid);
        SubContractorsViewModel GetSubContractorsViewModel(int reportId, int? agencyId, Guid userLoginGuid);
        SubContractorsViewModel UpdateSubContractorAmount(UpdateSubContractorAmountDTO updateSubContractorAmount, Guid userLoginGuid);
        SaveWorkPlanViewModel SaveCommunityActionPlan(int reportId, Guid userLoginGuid);
        SaveWorkPlanViewModel SaveBudget(int reportId, Guid userLoginGuid);
        SaveWorkPlanViewModel SaveEnrollmentGoals(int reportId, Guid userLoginGuid);
        SaveWorkPlanViewModel SaveSubContractors(int reportId, Guid userLoginGuid);
        WorkPlanStatusViewModel GetWorkPlanStatusViewModel(int reportId, int? agencyId, Guid userLoginGuid);
        void SubmitWorkPlan(int reportId, Guid userLoginGuid);
        /// <summary>
        /// The four Add...Comments calls share one signature, with allSectionsSentBack passed
        /// alongside the comments text.
        /// </summary>
        WorkPlanSendBackViewModel AddCommunityActionPlanComments(int reportId, int agencyId, string comments, bool allSectionsSentBack, Guid userLoginGuid);
        WorkPlanSendBackViewModel AddBudgetComments(int reportId, int agencyId, string comments, bool allSectionsSentBack, Guid userLoginGuid);
        WorkPlanSendBackViewModel AddEnrollmentGoalsComments(int reportId, int agencyId, string comments, bool allSectionsSentBack, Guid userLoginGuid);
        WorkPlanSendBackViewModel AddSubContractorsComments(int reportId, int agencyId, string comments, bool allSectionsSentBack, Guid userLoginGuid);
        /// <summary>
        /// Returns a string rather than a view model, as do DeleteCommmunityActionPlanQuestion and
        /// FixWorkPlanSubmissions.
        /// </summary>
        string SendBackWorkPlan(int reportId, int agencyId, Guid userLoginGuid);
        WorkPlanProcessedViewModel ProcessWorkPlan(int reportId, int agencyId, Guid userLoginGuid);
        ReviewAgencyWorkPlansViewModel GetReviewAgencyWorkPlansViewModel(int reportId, Guid userLoginGuid);
        ReviewWorkPlanSendBacksViewModel GetReviewWorkPlanSendBacksViewModel(int reportId, int? agencyId, Guid userLoginGuid);
        FullWorkPlanViewModel GetFullWorkPlanViewModel(int reportId, int? agencyId, Guid userLoginGuid);
        /// <summary>
        /// The question editing calls report their outcome as a bool, except deletion, which
        /// returns a string.
        /// </summary>
        bool SaveCommunityActionPlanQuestion(SaveCommunityActionPlanQuestionDTO saveQuestion, Guid userLoginGuid);
        string DeleteCommmunityActionPlanQuestion(int questionId, Guid userLoginGuid);
        bool MoveCommunityActionPlanQuestionUp(int questionId, Guid userLoginGuid);
        bool MoveCommunityActionPlanQuestionDown(int questionId, Guid userLoginGuid);
        CommunityActionPlanDocumentsViewModel GetCommunityActionPlanDocumentsViewModel(int reportId, int? agencyId, Guid userLoginGuid);
        CommunityActionPlanDocumentsViewModel AddCommunityActionPlanDocument(int documentId, int reportId, Guid userLoginGuid);
        CommunityActionPlanDocumentsViewModel RemoveCommunityActionPlanDocument(int documentId, int reportId, Guid userLoginGuid);
        bool InsertNewWorkPlanBudgetItems(Guid userLoginGuid);
        bool UpdateCommunityActionPlanCharacterLimits(Guid userLoginGuid);
        EsaBudgetViewModel GetEsaBudgetViewModel(GetEsaBudgetDTO getEsaBudget, Guid userLoginGuid);
        /// <summary>
        /// insertIfNotFound lets the caller choose whether a missing submission for this agency and
        /// report is created. The argument order here is agencyId before reportId, the reverse of
        /// the other members.
        /// </summary>
        WorkPlanSubmission GetWorkPlanSubmission(int agencyId, int reportId, bool insertIfNotFound);
        bool UpdateQuestionnaireAndWorkPlanSubcontractors(int agencyId, int workTypeId);
        string FixWorkPlanSubmissions(Guid userLoginGuid);
    }
}

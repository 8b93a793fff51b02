using COPOSWeb.Repository.ViewModel;

namespace COPOSWeb.Repository.Interface
{
    /// <summary>
    /// Seeds the questionnaire questions for one report and returns a bool for success.
    /// </summary>
    public interface IAgencyQuestionnaireInitializationService
    {
        bool InsertAgencyQuestionnaireQuestions(int reportId, Guid userLoginGuid);
    }
}

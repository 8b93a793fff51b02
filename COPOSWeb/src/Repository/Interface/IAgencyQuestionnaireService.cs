/*
 * A contract for agency questionnaires: loading and saving sections and answers, attaching
 * documents, moving a questionnaire through submit, send-back and accept, and producing review,
 * full and fuel-price outputs. Most methods take a resolved User rather than a login Guid.
 * GetMoreInformationViewModel takes a Guid instead, and GetFirstAgencyQuestionnaireSectionId takes
 * neither. Most methods that change answers, comments or documents return
 * AgencyQuestionnaireSectionViewModel.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel;
using COPOSWeb.Repository.ViewModel.AgencyQuestionnaire;

namespace COPOSWeb.Repository.Interface
{
    public interface IAgencyQuestionnaireService
    {
        AgencyQuestionnaireSectionViewModel GetAgencyQuestionnaireSectionViewModel(GetAgencyQuestionnaireSectionViewModelDTO getAgencyQuestionnaireSectionViewModel, User user);
        /// <summary>
        /// Needs only the section id and returns its own SaveAgencyQuestionnaireSectionViewModel
        /// rather than the section view model.
        /// </summary>
        SaveAgencyQuestionnaireSectionViewModel SaveAgencyQuestionnaireSection(int sectionId, User user);
        /// <summary>
        /// workTypeId is passed separately from the DTO here, and the same way in the discretionary
        /// and submit calls.
        /// </summary>
        AgencyQuestionnaireSectionViewModel SaveAgencyQuestionnaireAnswer(SaveAgencyQuestionnaireAnswerDTO saveAgencyQuestionnaireAnswer, int workTypeId, User user);
        AgencyQuestionnaireSectionViewModel SaveAgencyQuestionnaireDiscretionaryAnswers(SaveAgencyQuestionnaireDiscretionaryMonitoringDTO saveAgencyQuestionnaireDiscretionaryMonitoring, int workTypeId, User user);
        AgencyQuestionnaireSectionViewModel SaveAgencyQuestionnaireFollowUpAnswer(SaveAgencyQuestionnaireFollowUpAnswerDTO saveAgencyQuestionnaireFollowUpAnswer, User user);
        /// <summary>
        /// Takes a list of document ids to attach, while removal below takes one document id at a
        /// time.
        /// </summary>
        AgencyQuestionnaireSectionViewModel AddDocumentsToQuestion(int questionId, List<int> documentIds, User user);
        AgencyQuestionnaireSectionViewModel RemoveDocumentFromQuestion(int questionId, int documentId, User user);
        AgencyQuestionnaireStatusViewModel GetAgencyQuestionnaireStatusViewModel(int reportId, int? agencyId, User user);
        AgencyQuestionnaireStatusViewModel SubmitAgencyQuestionnaire(int reportId, int workTypeId, User user);
        /// <summary>
        /// agencyId is nullable in this call and in the status, accept, comments and
        /// full-questionnaire calls. singleSection is a separate flag passed with the section id.
        /// </summary>
        AgencyQuestionnaireSectionViewModel SendBackAgencyQuestionnaire(int reportId, int sectionId, int? agencyId, bool singleSection, User user);
        AgencyQuestionnaireSectionViewModel AcceptAgencyQuestionnaire(int reportId, int sectionId, int? agencyId, User user);
        AgencyQuestionnaireSectionViewModel SaveMelbenexComments(int sectionId, int? agencyId, string comments, User user);
        AgencyQuestionnaireSectionViewModel SaveFuelPrice(SaveFuelPriceDTO saveFuelPrice, int reportId, User user);
        FullAgencyQuestionnaireViewModel GetFullAgencyQuestionnaireViewModel(int reportId, int? agencyId, User user);
        ReviewAgencyQuestionnairesViewModel GetReviewAgencyQuestionnairesViewModel(int reportId, User user);
        /// <summary>
        /// Takes only the report id, with no user or login Guid, and its result is nullable.
        /// </summary>
        int? GetFirstAgencyQuestionnaireSectionId(int reportId);
        AgencyQuestionnaireMoreInformationViewModel GetMoreInformationViewModel(int questionId, Guid userLoginGuid);
        /// <summary>
        /// The returned FileStream holds a file handle until disposed, while EmailFuelPricesReport
        /// below returns nothing.
        /// </summary>
        FileStream DownloadFuelPricesReport(int reportId, User loggedInUser);
        void EmailFuelPricesReport(int reportId, User loggedInUser);
    }
}

/*
 * Carries the data for managing initiatives through three models. A list model holds lookup lists,
 * permission flags and text length limits. A details model wraps one initiative with one error
 * message per field. A report model holds one initiative's indicators and comments. Each field's
 * error message is its own string and DetailsValid is a separate flag, so nothing here derives
 * validity from the messages.
 */
using COPOSWeb.Repository.DTO;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.InitiativeManagement
{
    public class InitiativeDetailsViewModel
    {
        public InitiativeDTO Initiative { get; set; }

        /// <summary>
        /// IsReadonly appears on the details, list and report models, and each is set on its own.
        /// </summary>
        public bool IsReadonly { get; set; }

        public string SaveLabelText { get; set; }

        /// <summary>
        /// DetailsValid is stored apart from the error message strings below. It can disagree with
        /// them unless whoever fills the model sets both.
        /// </summary>
        public bool DetailsValid { get; set; }

        public string IncludesCsbgFundsErrorMessage { get; set; }

        public string IncludesCaresFundsErrorMessage { get; set; }

        public string InitiativeNameErrorMessage { get; set; }

        public string StartDateErrorMessage { get; set; }

        public string ProblemErrorMessage { get; set; }

        public string GoalErrorMessage { get; set; }

        public string DomainsErrorMessage { get; set; }

        public string UltimateIndicatorsErrorMessage { get; set; }

        public string CommunityErrorMessage { get; set; }

        public string DurationErrorMessage { get; set; }

        public string PartnershipTypeErrorMessage { get; set; }

        public string PartnerNarrativeErrorMessage { get; set; }

        public string StrategiesErrorMessage { get; set; }

        public string ProgressErrorMessage { get; set; }

        public string ImpactErrorMessage { get; set; }

        public string StatusErrorMessage { get; set; }

        public string LessonsErrorMessage { get; set; }

        /// <summary>
        /// IndicatorTypes and StrategyTypes share one element type, InitiativeStrategyTypeDTO, so
        /// the two lists are told apart only by which property holds them.
        /// </summary>
        public List<InitiativeStrategyTypeDTO> IndicatorTypes { get; set; }

        public List<InitiativeStrategyTypeDTO> StrategyTypes { get; set; }

        public string Filename { get; set; }
    }

    public class InitiativeManagementViewModel
    {
        public List<InitiativeDTO> Initiatives { get; set; }

        /// <summary>
        /// Disposed initiatives are held in their own list, apart from Initiatives.
        /// </summary>
        public List<InitiativeDTO> DisposedInitiatives { get; set; }

        public bool LoggedInUserHasWritePermissions { get; set; }

        public bool IsReadonly { get; set; }

        public bool LoggedInUserIsSystemAdmin { get; set; }

        public bool ReportLockedForReportingToNascsp { get; set; }

        public bool ShowReportSubmittedMessage { get; set; }

        public List<InitiativeCommunityDTO> Communities { get; set; }

        public List<InitiativeDomainDTO> Domains { get; set; }

        public List<InitiativeDurationDTO> Durations { get; set; }

        public List<InitiativeIndicatorDTO> Indicators { get; set; }

        public List<InitiativePartnerTypeDTO> PartnerTypes { get; set; }

        public List<InitiativePartnershipTypeDTO> PartnershipTypes { get; set; }

        public List<InitiativeProgressDTO> Progresses { get; set; }

        public List<InitiativeStatusDTO> Statuses { get; set; }

        public List<InitiativeStrategyDTO> Strategies { get; set; }

        public List<InitiativeStrategyTypeDTO> StrategyTypes { get; set; }

        public List<InitiativeStrategyTypeDTO> IndicatorTypes { get; set; }

        /// <summary>
        /// Each maximum length is an int that defaults to 0 if left unset. OtherIndicatorMinLength
        /// below is the only minimum.
        /// </summary>
        public int NameMaxLength { get; set; }

        public int ProblemMaxLength { get; set; }

        public int GoalMaxLength { get; set; }

        public int OtherCommunityMaxLength { get; set; }

        public int DurationNarrativeMaxLength { get; set; }

        public int PartnerNarrativeMaxLength { get; set; }

        public int ImpactMaxLength { get; set; }

        public int LessonMaxLength { get; set; }


        public int OtherIndicatorMinLength { get; set; }
    }

    public class InitiativeReportViewModel
    {
        public int InitiativeId { get; set; }

        public string InitiativeName { get; set; }

        public bool IsReadonly { get; set; }

        public string Community { get; set; }

        /// <summary>
        /// ReportAvailable is a flag separate from ReportUnavailableMessage, and the message string
        /// stays null unless assigned.
        /// </summary>
        public bool ReportAvailable { get; set; }

        public string ReportUnavailableMessage { get; set; }

        public List<InitiativeIndicatorDTO> Indicators { get; set; }

        public List<InitiativeStrategyTypeDTO> IndicatorTypes { get; set; }

        public List<InitiativeGeneralCommentsDTO> GeneralComments { get; set; }
    }
}

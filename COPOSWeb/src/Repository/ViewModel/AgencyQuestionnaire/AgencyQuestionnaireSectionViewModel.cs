/*
 * Models one questionnaire section for display and for saving back. A section holds questions, and
 * each question holds its answer, optional items, follow-up questions, documents and fuel types.
 * The same multi-slot answer type is used at each of those levels. Status, navigation and
 * permission flags sit on the section beside the content. Every list property starts null, so it
 * must be assigned before it is iterated.
 */
using System;
using System.Collections.Generic;
using COPOSWeb.Repository.ViewModel.OsDocument;

namespace COPOSWeb.Repository.ViewModel.AgencyQuestionnaire
{
    public class AgencyQuestionnaireSectionViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool ForSubContractors { get; set; }
        public bool ForDiscretionary { get; set; }
        public int ReportId { get; set; }
        public string ReportName { get; set; }
        public string AgencyName { get; set; }
        public bool Readonly { get; set; }
        /// <summary>
        /// NextSectionId is nullable and NextSectionName is set on its own, so callers must keep
        /// the pair consistent.
        /// </summary>
        public int? NextSectionId { get; set; }
        public string NextSectionName { get; set; }
        public bool Complete { get; set; }
        public string SaveLabelText { get; set; }
        public List<AgencyQuestionnaireQuestionViewModel> Questions { get; set; }
        public bool LoggedInUserIsSystemAdmin { get; set; }
        public bool SendBackAvailable { get; set; }
        public bool AcceptAvailable { get; set; }
        public bool Accepted { get; set; }
        public string MelbenexComments { get; set; }
        public bool CanSendBackSingleSection { get; set; }
        public bool IsLastSection { get; set; }
        public List<AgencyQuestionnaireDiscretionaryRequestViewModel> DiscretionaryRequests { get; set; }
        public string DiscretionaryClosingComments { get; set; }
        public string HelpPageUrl { get; set; }
        public AgencyQuestionnaireStatusViewModel AgencyQuestionnaireStatus { get; set; }
        public List<DocumentUploadResponseViewModel> DocumentUploadResponses { get; set; }
    }

    /// <summary>
    /// Pairs a section model with a list of error messages, so a save can return the posted content
    /// together with its failures; ErrorMessages is null unless assigned.
    /// </summary>
    public class SaveAgencyQuestionnaireSectionViewModel
    {
        public AgencyQuestionnaireSectionViewModel Model { get; set; }
        public List<string> ErrorMessages { get; set; }
    }

    /// <summary>
    /// MaxLength may be null, and ViolatingMaxCharacterLength and HasAnswer are stored flags;
    /// nothing here computes them from Answer or MaxLength.
    /// </summary>
    public class AgencyQuestionnaireQuestionViewModel
    {
        public int Id { get; set; }
        public string QuestionText { get; set; }
        public int QuestionType { get; set; }
        public bool IsFirstSectionHeader { get; set; }

        public int? MaxLength { get; set; }
        public bool Required { get; set; }
        public bool HasAnswer { get; set; }
        public string RequiredMessage { get; set; }
        public bool ViolatingMaxCharacterLength { get; set; }
        public bool Readonly { get; set; }
        public bool IsImported { get; set; }
        public int Columns { get; set; }
        public bool ListUnmetStandards { get; set; }
        public List<UnmetStandardViewModel> UnmetStandards { get; set; }
        /// <summary>
        /// Two separate lists of unmet standards are kept, and the ListUnmetStandards flag beside
        /// them neither fills nor clears either list.
        /// </summary>
        public List<UnmetStandardViewModel> StandardsUnMetForFourConsecutiveMonths { get; set; }
        public string HelpText { get; set; }
        public AgencyQuestionnaireAnswerViewModel Answer { get; set; }
        public List<AgencyQuestionnaireItemViewModel> Items { get; set; }
        public List<AgencyQuestionnaireFollowUpQuestionViewModel> FollowUpQuestions { get; set; }
        /// <summary>
        /// FollowUpQuestions and FollowUpQuestionsHtml are independent, so a view may carry the
        /// structured list, the prebuilt markup, or both.
        /// </summary>
        public string FollowUpQuestionsHtml { get; set; }
        public List<AgencyQuestionnaireDocumentViewModel> Documents { get; set; }
        public List<AgencyQuestionnaireFuelTypeViewModel> FuelTypes { get; set; }
        public bool HasMoreInformation { get; set; }
    }

    public class AgencyQuestionnaireDocumentViewModel
    {
        public int Id { get; set; }
        public string Filename { get; set; }
    }

    /// <summary>
    /// Carries its own validation outcome, with ViolatingValidationRule and ValidationMessage
    /// beside the length flag, and a RequiredType code kept apart from the Required bool.
    /// </summary>
    public class AgencyQuestionnaireFollowUpQuestionViewModel
    {
        public int Id { get; set; }
        public int QuestionType { get; set; }
        public int RequiredType { get; set; }
        public int? MaxLength { get; set; }
        public bool Required { get; set; }
        public bool HasAnswer { get; set; }
        public bool ViolatingMaxCharacterLength { get; set; }
        public bool ViolatingValidationRule { get; set; }
        public string ValidationMessage { get; set; }
        public AgencyQuestionnaireAnswerViewModel Answer { get; set; }
    }

    public class AgencyQuestionnaireFuelTypeViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string UnitOfMeasure { get; set; }
        /// <summary>
        /// UnitCost is a nullable decimal, so a missing cost stays null rather than reading 0;
        /// NotApplicable and Invalid are independent flags.
        /// </summary>
        public decimal? UnitCost { get; set; }
        public bool NotApplicable { get; set; }
        public bool Invalid { get; set; }
    }

    public class UnmetStandardViewModel
    {
        public string ShortText { get; set; }
        public string Text { get; set; }
    }

    public class AgencyQuestionnaireItemViewModel
    {
        public int Id { get; set; }
        public string Text { get; set; }

        public AgencyQuestionnaireAnswerViewModel Answer { get; set; }
    }

    /// <summary>
    /// Keeps an answer in several typed slots so that questions, items and follow-ups can share one
    /// class; nothing here limits an answer to a single filled slot. AnswerBool has three states
    /// (null, true and false), and IsFutureDate is stored rather than computed from AnswerDate.
    /// </summary>
    public class AgencyQuestionnaireAnswerViewModel
    {
        public string AnswerStr { get; set; }
        public DateTime? AnswerDate { get; set; }
        public bool IsFutureDate { get; set; }
        public int? AnswerInt { get; set; }
        public bool? AnswerBool { get; set; }
        public int? AnswerYesNoNotApplicable { get; set; }
    }

    public class AgencyQuestionnaireDiscretionaryRequestViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// ProcessedAmount reads 0 when unset, while FullAmountExpended, the three goal-met answers
        /// and IsPilotProject are nullable int codes that stay null until assigned.
        /// </summary>
        public int ProcessedAmount { get; set; }
        public int? FullAmountExpended { get; set; }
        public string NotExpendedExplanation { get; set; }
        public string Goal1 { get; set; }
        public string Goal2 { get; set; }
        public string Goal3 { get; set; }

        public int? Goal1MetAnswer { get; set; }
        public int? Goal2MetAnswer { get; set; }
        public int? Goal3MetAnswer { get; set; }
        public string GoalComments { get; set; }
        public int? IsPilotProject { get; set; }
        public string PilotProjectExplanation { get; set; }
    }
}

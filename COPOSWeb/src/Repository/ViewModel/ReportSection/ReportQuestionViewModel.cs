/*
 * Carries one report question row: its id, container element id, order and grid cells, then groups
 * of fields for an additional indicator input, a CFDA input, question text and note, validation
 * flags, year-to-year comparison values, help content, a living wage definition input and
 * send-back state. The indicator and CFDA groups each repeat the pattern of heading id, answer,
 * validity flag, tooltip, error message, client element id and readonly flag. Year-to-year values
 * are strings, so any arithmetic on them needs parsing first.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.ReportSection
{
    public class ReportQuestionViewModel
    {
        public int QuestionId { get; set; }
        public string QuestionContainerElementId { get; set; }
        public int Order { get; set; }
        public List<ReportCellViewModel> Cells { get; set; }
        /// <summary>
        /// AdditionalIndicatorHeadingId and CfdaHeadingId are plain ints, unlike the nullable
        /// ReportInputViewModel.HeadingId, so an unset value reads as 0.
        /// </summary>
        public int AdditionalIndicatorHeadingId { get; set; }
        public string AdditionalIndicatorAnswer { get; set; }
        public bool AdditionalIndicatorAnswerIsValid { get; set; }
        public string AdditionalIndicatorAnswerTooltip { get; set; }
        public string AdditionalIndicatorAnswerErrorMessage { get; set; }
        public string AdditionalIndicatorInputClientElementId { get; set; }
        public bool AdditionalIndicatorInputIsReadonly { get; set; }
        public bool AdditionalIndicatorAgencyCapacityError { get; set; }
        public int CfdaHeadingId { get; set; }
        public string CfdaAnswer { get; set; }
        public bool CfdaAnswerIsValid { get; set; }
        public string CfdaAnswerTooltip { get; set; }
        public string CfdaAnswerErrorMessage { get; set; }
        public string CfdaInputClientElementId { get; set; }
        public bool CfdaInputIsReadonly { get; set; }
        public bool OtherHhsCfda { get; set; }
        public string QuestionText { get; set; }
        public string XmlTagName { get; set; }
        public string Note { get; set; }
        public bool HasValidationWarning { get; set; }
        public bool HasRequiresNoteValidationError { get; set; }
        public bool HasTargetEqualsEnrolledEqualsAcheivingWarning { get; set; }
        public bool HasYtyMap { get; set; }
        public string YtyMapHeadingText { get; set; }
        public string YtyMapPreviousYearHeadingText { get; set; }
        public string YtyContainerClientElementId { get; set; }
        public string YtyVarianceInputClientElementId { get; set; }
        public string YtyValueInputClientElementId { get; set; }
        public string YtyNote { get; set; }
        public string YtyVariance { get; set; }
        public string YtyChange { get; set; }
        public string PreviousYearsValue { get; set; }
        public string CurrentYearValue { get; set; }
        public bool YtyVarianceWarning { get; set; }
        /// <summary>
        /// These fields mirror the year-to-year map for a second quarter value, with their own
        /// client element ids.
        /// </summary>
        public bool HasSecondQuarterYtyMap { get; set; }
        public string PreviousYearsSecondQuarterValue { get; set; }
        public string YtySecondQuarterValueInputClientElementId { get; set; }
        public string YtyVarianceSecondQuarter { get; set; }
        public string YtyVarianceSecondQuarterInputClientElementId { get; set; }
        public string HelpText { get; set; }
        public string HelpPopupContents { get; set; }
        public bool IsAutoCompleted { get; set; }
        public bool HasInputs { get; set; }
        public bool HasValues { get; set; }
        /// <summary>
        /// Pairs with LivingWageDefinitionInputClientElementId; ReportSectionViewModel carries the
        /// LivingWageDefinition text itself.
        /// </summary>
        public bool RequiresLivingWageDefinition { get; set; }
        public string LivingWageDefinitionInputClientElementId { get; set; }
        public string AdditionalDetailsCellClientId { get; set; }
        public string QuestionTextCellElementId { get; set; }
        public bool IsSendBackItem { get; set; }
        public bool UpdatedSendBackItem { get; set; }
        public bool IsAvailableAdditionalIndicator { get; set; }
        public bool IsVisibleAdditionalIndicator { get; set; }
    }
}

/*
 * Carries one indicator on an initiative: its identity, type, domain and text, its selection flags
 * for this and earlier report years, the entered answers and note, and validation flags.
 */
namespace COPOSWeb.Repository.DTO
{
    public class InitiativeIndicatorDTO
    {
        public int IndicatorId { get; set; }
        public bool IsOtherIndicator { get; set; }
        public string? IndicatorText { get; set; }
        public string? OtherText { get; set; }
        public string ShortText { get; set; }
        public int IndicatorTypeId { get; set; }
        public bool IsRateOfChange { get; set; }
        public int? DomainId { get; set; }
        public bool RequiresLivingWageDefinition { get; set; }
        public bool ReportedOnInPreviousReportYear { get; set; }
        public bool SelectedAsUltimateOutcome { get; set; }
        public bool SelectedAsOutcomeForThisReportYear { get; set; }
        /// <summary>
        /// All answers are kept as nullable strings, not numbers, so any numeric comparison needs a
        /// parse first.
        /// </summary>
        public string? TargetAnswer { get; set; }
        public string? ActualResultAnswer { get; set; }
        public string? PerformanceTargetAccuracyAnswer { get; set; }
        public string? BaselineAnswer { get; set; }
        public string? ExpectedChangeAnswer { get; set; }
        public string? ActualChangeAnswer { get; set; }
        public string? Note { get; set; }
        /// <summary>
        /// The error and warning flags are plain properties; nothing in this class computes them
        /// from the answers.
        /// </summary>
        public bool TargetEqualsBaselineError { get; set; }
        public bool TargetAbove100Error { get; set; }
        public bool BaselineAbove100Error { get; set; }
        public bool ActualAbove100Error { get; set; }
        public bool BaselineIsZeroWarning { get; set; }
        public bool PerformanceAccuracyWarning { get; set; }
        public bool MissingAnswerError { get; set; }
        public bool MissingNote { get; set; }

    }
}

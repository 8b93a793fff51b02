/*
 * Names one override change to revert for an agency and report. The other members are nullable ids
 * for a changed answer, note, initiative, indicator or answer type, plus a nullable living wage
 * flag.
 */
namespace COPOSWeb.Repository.DTO
{
    public class RevertOverrideChangeDTO
    {
        public int AgencyId { get; set; }
        public int ReportId { get; set; }
        /// <summary>
        /// SectionId and each id below are nullable, so a request can leave the unrelated ones
        /// null. This class does not check how many are set or whether any is set.
        /// </summary>
        public int? SectionId { get; set; }
        public int? ChangedAnswerQuestionId { get; set; }
        public int? ChangedAnswerHeadingId { get; set; }
        public int? ChangedNoteQuestionId { get; set; }
        public int? ChangedYtyNoteQuestionId { get; set; }
        public int? CreatedInitiativeId { get; set; }
        public int? DisposedInitiativeId { get; set; }
        public int? RestoredInitiativeId { get; set; }
        public int? DetailsChangedInitiativeId { get; set; }
        public int? OverrideInitiativeId { get; set; }
        public int? CurrentInitiativeId { get; set; }
        public int? AddedIndicatorId { get; set; }
        public int? RemovedIndicatorId { get; set; }
        public int? OtherTextChangedIndicatorId { get; set; }
        public int? AddedReportIndicatorId { get; set; }
        public int? RemovedReportIndicatorId { get; set; }
        public int? ChangedAnswerIndicatorId { get; set; }
        public int? ChangedIndicatorAnswerTypeId { get; set; }
        public int? ChangedNoteIndicatorId { get; set; }
        public int? ChangedGeneralCommentsIndicatorTypeId { get; set; }
        public bool? ChangedLivingWageDefinition { get; set; }
    }
}

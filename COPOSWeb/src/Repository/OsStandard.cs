/*
 * Entity for one standard within a category, and the record that most per-agency data hangs off:
 * answers, document type choices, documentation type groups, history, notes, linked documents,
 * transaction logs and alerts. Its scalar fields hold the text, flags such as Private, Required
 * and Board, an optional day count, order and help text.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository
{
    public class OsStandard
    {
        /// <summary>
        /// Every navigation collection is set to an empty HashSet, so a new standard can be
        /// traversed or filled without null checks.
        /// </summary>
        public OsStandard()
        {
            Alerts = new HashSet<Alert>();
            OsAnswers = new HashSet<OsAnswer>();
            OsDocTypeAnswers = new HashSet<OsDocTypeAnswer>();
            OsDocTypeOthers = new HashSet<OsDocTypeOther>();
            OsDocumentationTypeGroups = new HashSet<OsDocumentationTypeGroup>();
            OsHistories = new HashSet<OsHistory>();
            OsNotes = new HashSet<OsNote>();
            OsStandardDocumentationTypeAnswers = new HashSet<OsStandardDocumentationTypeAnswer>();
            OsStandardDocuments = new HashSet<OsStandardDocument>();
            OsTransLogs = new HashSet<OsTransLog>();
        }

        public int StandardId { get; set; }
        public string Text { get; set; }
        public bool Private { get; set; }
        public bool Required { get; set; }
        /// <summary>
        /// NoDays is nullable while Required is not; OsHistory keeps its own nullable NoDays and
        /// Required.
        /// </summary>
        public int? NoDays { get; set; }
        public bool Board { get; set; }
        public int StandardOrder { get; set; }
        public int CategoryId { get; set; }
        public string ShortText { get; set; }
        public bool? Calendar { get; set; }
        public string HelpText { get; set; }
        public int? AnnualReportStandard { get; set; }
        public bool? WorkPlanStandard { get; set; }

        public virtual OsCategory Category { get; set; }
        public virtual ICollection<Alert> Alerts { get; set; }
        public virtual ICollection<OsAnswer> OsAnswers { get; set; }
        public virtual ICollection<OsDocTypeAnswer> OsDocTypeAnswers { get; set; }
        public virtual ICollection<OsDocTypeOther> OsDocTypeOthers { get; set; }
        /// <summary>
        /// These groups carry the rules that OsDocumentationTypeGroup.GetInvalidTypesInGroup checks
        /// selected documentation type ids against.
        /// </summary>
        public virtual ICollection<OsDocumentationTypeGroup> OsDocumentationTypeGroups { get; set; }
        public virtual ICollection<OsHistory> OsHistories { get; set; }
        public virtual ICollection<OsNote> OsNotes { get; set; }
        public virtual ICollection<OsStandardDocumentationTypeAnswer> OsStandardDocumentationTypeAnswers { get; set; }
        public virtual ICollection<OsStandardDocument> OsStandardDocuments { get; set; }
        public virtual ICollection<OsTransLog> OsTransLogs { get; set; }
    }
}

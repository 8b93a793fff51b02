/*
 * Carries one report section for display or print: headings, mode flags such as readonly, blank,
 * printed and aggregate, part and section names and headers, the next section, font scaling, save
 * and validity state, CFDA lists, an optional initiative report, grid and narrative questions, and
 * report, user and agency names. List properties stay null until assigned, so views must check
 * them.
 */
using COPOSWeb.Repository.DTO;

using COPOSWeb.Repository.ViewModel.InitiativeManagement;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.ReportSection
{
    public class ReportSectionViewModel
    {
        public List<string> ReportSectionHeadings { get; set; }
        public bool FourthQuarterOnly { get; set; }
        public bool AgencyIsReportingEntity { get; set; }
        /// <summary>
        /// Reporting-entity status is kept separately for the current and the previous report.
        /// </summary>
        public bool AgencyIsReportingEntityForPreviousReport { get; set; }
        public bool Readonly { get; set; }
        public bool Blank { get; set; }
        public bool Printed { get; set; }
        public bool IsAggregate { get; set; }
        public bool ShowSectionUnavailblePopup { get; set; }
        public bool PreviousYearDataAvailable { get; set; }
        public List<string> Messages { get; set; }
        public string HelpText { get; set; }
        public string HelpPopupContents { get; set; }
        public string PartHeaderText { get; set; }
        public string PartName { get; set; }
        public string SectionHeaderText { get; set; }
        public string SectionName { get; set; }
        public string SectionLinkName { get; set; }
        public bool IsAgencyCapacitySection { get; set; }
        /// <summary>
        /// NextSectionId is a plain int, so with no next section it reads 0 unless the builder sets
        /// another value.
        /// </summary>
        public int NextSectionId { get; set; }
        public string NextSectionName { get; set; }
        public decimal FontMultiplier { get; set; }
        public string SaveLabelText { get; set; }
        /// <summary>
        /// SectionIsValid and SaveLabelText also appear on SaveSectionViewModel.
        /// </summary>
        public bool SectionIsValid { get; set; }
        public string LivingWageDefinition { get; set; }
        public bool IsFourthQuarter { get; set; }
        public bool IsModule4A { get; set; }
        public bool IsNarrativeSection { get; set; }
        public List<string> Cfdas { get; set; }
        public List<string> OtherHhsCfdas { get; set; }
        public InitiativeReportViewModel InitiativeReport { get; set; }
        public List<ReportQuestionViewModel> Questions { get; set; }
        public List<ReportNarrativeQuestionViewModel> NarrativeQuestions { get; set; }
        public string ReportName { get; set; }
        public string PreviousReportName { get; set; }
        public string LoggedInUserName { get; set; }
        public string AgencyName { get; set; }
        public string Filename { get; set; }
        public bool Module4AWriteFullQuestionForNonReported { get; set; }
        public bool LoggedInUserIsSystemAdmin { get; set; }
    }
}

/*
 * Models the printed reports. It covers compliance lists per standard and per agency, and a
 * monthly report for one agency nested by category, standard and document. It also covers a
 * performance report of agency counts by threshold, a summary comparing two history dates, and an
 * unmet standards report nested by goal and category. The classes only hold values, and every
 * count, percentage and HTML string is set by the code that fills them.
 */
using COPOSWeb.Repository.DTO;
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.OsPrintedReport
{
    public class OsComplianceStandardViewModel
    {
        public string StandardShortText { get; set; }

        public string StandardText { get; set; }

        /// <summary>
        /// NumAgenciesMeetingStandard and TotalAgencies are kept as two ints, so a ratio such as 45
        /// of 50 is formed by the reader, not here.
        /// </summary>
        public int NumAgenciesMeetingStandard { get; set; }

        public int TotalAgencies { get; set; }
    }

    public class OsComplianceAgencyViewModel
    {
        public bool IsPrivate { get; set; }

        public string AgencyName { get; set; }

        public string ExecutiveDirectorName { get; set; }

        public int StandardsMet { get; set; }

        public int TotalStandards { get; set; }
    }

    public class OsMonthlyReportViewModel
    {
        public string AgencyName { get; set; }

        public List<OsMonthlyReportCategoryViewModel> Categories { get; set; }

        /// <summary>
        /// FontMultiplier is a decimal that also appears on the summary and unmet standards models.
        /// </summary>
        public decimal FontMultiplier { get; set; }

        public bool ShowDocuments { get; set; }

        public int StandardsMet { get; set; }

        public int TotalStandards { get; set; }
    }

    public class OsMonthlyReportCategoryViewModel
    {
        public string CategoryName { get; set; }

        public List<OsMonthlyReportStandardViewModel> Standards { get; set; }
    }

    public class OsMonthlyReportStandardViewModel
    {
        public string StandardShortText { get; set; }

        public string StandardText { get; set; }

        /// <summary>
        /// StatusHtml holds markup and StatusCssClass holds a class name, both set ready-made for
        /// the view.
        /// </summary>
        public string StatusHtml { get; set; }

        public string StatusCssClass { get; set; }

        public List<OsMonthlyReportDocumentViewModel> Documents { get; set; }
    }

    public class OsMonthlyReportDocumentViewModel
    {
        public string Filename { get; set; }

        public string DocumentUrl { get; set; }
    }

    public class OsPerformanceReportViewModel
    {
        public bool ReportAvailable { get; set; }

        public int FiscalYear { get; set; }

        public int NumAgencies { get; set; }

        /// <summary>
        /// The four threshold counts are separate ints set by the producer, and nothing here
        /// relates them to NumAgencies.
        /// </summary>
        public int Num100PercentAgencies { get; set; }

        public int Num90PercentAgencies { get; set; }

        public int Num80PercentAgencies { get; set; }

        public int Num70PercentAgencies { get; set; }

        public List<OsPerformanceReportCategoryViewModel> Categories { get; set; }
    }

    public class OsPerformanceReportCategoryViewModel
    {
        public string CategoryName { get; set; }

        public int Num100PercentAgencies { get; set; }
    }

    public class OsSummaryReportViewModel
    {
        public decimal FontMultiplier { get; set; }

        public bool IncludePrivate { get; set; }

        public bool IncludePublic { get; set; }

        /// <summary>
        /// Each history date comes with its own display string, which is not formatted from the
        /// DateTime here.
        /// </summary>
        public DateTime FirstHistoryDate { get; set; }

        public string FirstHistoryDateDisplayString { get; set; }

        public DateTime SecondHistoryDate { get; set; }

        public string SecondHistoryDateDisplayString { get; set; }

        public List<OsSummaryReportCategoryViewModel> Categories { get; set; }
    }

    public class OsSummaryReportCategoryViewModel
    {
        public string CategoryName { get; set; }

        public bool IsPrivate { get; set; }
        
        public List<OsSummaryReportStandardViewModel> Standards { get; set; }

    }

    public class OsSummaryReportStandardViewModel
    {
        public string StandardText { get; set; }

        public string StandardShortText { get; set; }

        public int FirstMonthNumAgenciesMet { get; set; }

        public int FirstMonthTotalAgencies { get; set; }

        /// <summary>
        /// FirstMonthPercentMet, SecondMonthPercentMet and PercentChange are stored decimals, not
        /// computed from the counts. They match the counts only if the producer sets all of them
        /// together.
        /// </summary>
        public decimal FirstMonthPercentMet { get; set; }

        public int SecondMonthNumAgenciesMet { get; set; }

        public int SecondMonthTotalAgencies { get; set; }

        public decimal SecondMonthPercentMet { get; set; }

        public decimal PercentChange { get; set; }

        public int NumStandardsAwaitingApprovalOrDocumentation { get; set; }

        /// <summary>
        /// AgenciesNotMeetingStandard is a list of names that stays null unless assigned.
        /// </summary>
        public List<string> AgenciesNotMeetingStandard { get; set; }
    }

    /// <summary>
    /// The unmet report nests goals, then categories, then standards, and each level is a list that
    /// stays null unless set.
    /// </summary>
    public class UnmetStandardsReportViewModel
    {
        public string AgencyName { get; set; }

        public string UserName { get; set; }

        public decimal FontMultiplier { get; set; }

        public List<UnmetStandardsGoalViewModel> Goals { get; set; }

    }

    public class UnmetStandardsGoalViewModel
    {
        public string GoalName { get; set; }

        public List<UnmetStandardsCategoryViewModel> Categories { get; set; }
    }

    public class UnmetStandardsCategoryViewModel
    {
        public string CategoryName { get; set; }

        public List<UnmetStandardsStandardViewModel> UnmetStandards { get; set; }
    }

    public class UnmetStandardsStandardViewModel
    {
        public string StandardShortText { get; set; }

        public string StandardText { get; set; }
    }
}

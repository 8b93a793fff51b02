/*
 * Feeds one agency's dashboard. It has the shared IDashboardViewModel members, with
 * IsAdminDashboard fixed to false and DashboardSupported to true. It adds the agency's quarterly
 * submissions, a monthly board vacancy history, and organizational standards nested as goal, then
 * category, then standard. It also has a needs-attention list grouped into headed rows, and other
 * report statuses. Nothing here computes counts, dates or colors, and every list is null until
 * assigned, so the builder must fill each list the view walks.
 */
using COPOSWeb.Repository.Interface;

namespace COPOSWeb.Repository.ViewModel.Dashboard
{
    public class AgencyDashboardViewModel : IDashboardViewModel
    {
        public bool IsAdminDashboard => false;

        public bool DashboardSupported => true;

        public bool ShowAlerts { get; set; }

        public string ReportName { get; set; }

        public int CurrentQuarter { get; set; }

        public string QuarterText { get; set; }

        public string UserName { get; set; }

        public string UserType { get; set; }

        public string UserPhone { get; set; }

        public string UserExt { get; set; }

        public string UserEmail { get; set; }

        public string AgencyName { get; set; }

        public bool ShowLocalAdminInstructions { get; set; }

        public bool ShowExecutiveDirectorInstructions { get; set; }

        public bool LoggedInUserIsExecutiveDirector { get; set; }

        public int? WorkTypeId { get; set; }

        public string CrisisContactName { get; set; }
        public string CrisisContactPhone { get; set; }
        public string CrisisContactEmail { get; set; }

        /// <summary>
        /// As an int, it reads 0 if never set.
        /// </summary>
        public int AgencyId { get; set; }

        public List<AgencyDashboardQuarterlySubmissionViewModel> QuarterlySubmissions { get; set; }

        public List<AgencyDashboardBoardHistoryViewModel> BoardHistories { get; set; }

        public List<AgencyDashboardOsGoalViewModel> OsGoals { get; set; }

        /// <summary>
        /// Held apart from OsGoals, so nothing here keeps it in step with the category lists; the
        /// builder must set it from them.
        /// </summary>
        public int MaxStandardsInCategory { get; set; }

        public AgencyDashboardNeedsAttentionViewModel NeedsAttention { get; set; }

        public List<AgencyDashboardOtherReportStatusViewModel> OtherReportStatuses { get; set; }
    }

    public class AgencyDashboardQuarterlySubmissionViewModel
    {
        /// <summary>
        /// 'Mid-Range', 'Full Year', etc.
        /// </summary>
        public string QuarterlyReportName { get; set; }
        public int Quarter { get; set; }
        public int CurrentQuarter { get; set; }
        public int ReportId { get; set; }
        /// <summary>
        /// The dates are nullable but the day counts below are plain ints, so a row with no due
        /// date still holds a day count, 0 if never set.
        /// </summary>
        public DateTime? DueDate { get; set; }
        public DateTime? SubmissionDate { get; set; }
        /// <summary>
        /// Negative if it is overdue.
        /// </summary>
        public int DaysUntilDue { get; set; }
        /// <summary>
        /// Negative if it is not overdue.
        /// </summary>
        public int DaysOverdue { get; set; }
        public bool AgencyIsReportingEntity { get; set; }
    }

    public class AgencyDashboardBoardHistoryViewModel
    {
        /// <summary>
        /// One entry per month. DataExists separates a month with no data from one with zero
        /// vacancies, since the counts read 0 either way.
        /// </summary>
        public DateTime? Date { get; set; }
        public string MonthShortName { get; set; }
        public bool DataExists { get; set; }
        public int PublicVacancyCount { get; set; }
        public int PrivateVacancyCount { get; set; }
        public int LowIncomeVacancyCount { get; set; }
        /// <summary>
        /// Stored rather than computed from the three per-type counts, so the builder must keep it
        /// in step: 1 public, 2 private and 0 low-income should give 3.
        /// </summary>
        public int VacancyCount { get; set; }
        public bool HasPublicVacancyOlderThanThreeMonths { get; set; }
        public bool HasPrivateVacancyOlderThanThreeMonths { get; set; }
        public bool HasLowIncomeVacancyOlderThanThreeMonths { get; set; }
        /// <summary>
        /// Likewise stored, and it should be true whenever any of the three per-type flags above is
        /// true.
        /// </summary>
        public bool HasVacancyOlderThanThreeMonths { get; set; }
    }

    public class AgencyDashboardNeedsAttentionViewModel
    {
        /// <summary>
        /// Each row is a header with a list of items, and each item is a link with an optional due
        /// date and color flags.
        /// </summary>
        public List<NeedsAttentionRowViewModel> Rows { get; set; }
    }

    public class NeedsAttentionRowViewModel
    {
        public string HeaderText { get; set; }
        public List<NeedsAttentionItemViewModel> Items { get; set; }
    }

    public class NeedsAttentionItemViewModel
    {
        public string LinkText { get; set; }
        public string Href { get; set; }
        public DateTime? DueDate { get; set; }
        /// <summary>
        /// There are two separate flags rather than one state, so an item can also be neither green
        /// nor red.
        /// </summary>
        public bool IsGreen { get; set; }
        public bool IsRed { get; set; }
        /// <summary>
        /// Set if this is a report.
        /// </summary>
        public int? ReportId { get; set; }
        /// <summary>
        /// Set if this is a report.
        /// </summary>
        public string ReportName { get; set; }
        /// <summary>
        /// Set if this is a report.
        /// </summary>
        public int? ReportYear { get; set; }
    }

    public class AgencyDashboardOsGoalViewModel
    {
        /// <summary>
        /// E.g. 'Goal 1: ...' or 'Agency Values: ...'
        /// </summary>
        public string GoalText { get; set; }

        public List<AgencyDashboardOsCategoryViewModel> OsCategories { get; set; }

        /// <summary>
        /// Met out of count for the whole goal, for example 7 of 9. Both are set directly rather
        /// than summed from OsCategories here.
        /// </summary>
        public int StandardsMet { get; set; }

        public int StandardsCount { get; set; }
    }

    public class AgencyDashboardOsCategoryViewModel
    {
        public string CategoryName { get; set; }

        public List<AgencyDashboardOsStandardViewModel> OsStandards { get; set; }
    }

    public class AgencyDashboardOsStandardViewModel
    {
        public int StandardId { get; set; }

        public string StandardText { get; set; }

        public string StandardNumberText { get; set; }

        /// <summary>
        /// The nullable flags give three states, so null differs from false and must be handled
        /// wherever the standard is shown.
        /// </summary>
        public bool? StandardIsMet { get; set; }

        /// <summary>
        /// True if the LA has experienced a change to their situation that they submitted 
        /// which invalidates their determination of compliance and automatically unachieves the standard until 
        /// the LANTERIX can determine remediation of the change.
        /// </summary>
        public bool? StandardAwaitingApproval { get; set; }

        public bool? StandardIsRequired { get; set; }

        public bool? StandardExpires { get; set; }

        /// <summary>
        /// Both this and DaysUntilExpiration are nullable, so a standard may carry neither.
        /// </summary>
        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// Negative if the standard has expired.
        /// </summary>
        public int? DaysUntilExpiration { get; set; }
    }

    public class AgencyDashboardOtherReportStatusViewModel
    {
        public string Name { get; set; }
        /// <summary>
        /// Dates here are preformatted strings, unlike the DateTime values elsewhere on this model.
        /// CssClass and ToolTip arrive ready to output.
        /// </summary>
        public string DueDate { get; set; }
        public string SubmissionDate { get; set; }
        public string CssClass { get; set; }
        public string ToolTip { get; set; }
    }
}

/*
 * Summarizes one agency for the admin dashboard: vacancy counts and older-than-three-months flags
 * for public, private and low-income seats, plus per-category standard compliance and per-report
 * submission status. Both nested types are structs, so list elements are copies. Assigning a field
 * through list[i] does not compile; an element must be read, changed and written back.
 */
namespace COPOSWeb.Repository.ViewModel.Dashboard
{
    public class AdminDashboardAgencySummaryViewModel
    {
        public string AgencyName { get; set; }
        public string AgencyShortName { get; set; }
        public bool IsPrivateAgency { get; set; }
        public int PublicVacancyCount { get; set; }
        public int PrivateVacancyCount { get; set; }
        public int LowIncomeVacancyCount { get; set; }
        public bool PublicVacancyOlderThanThreeMonths { get; set; }
        public bool PrivateVacancyOlderThanThreeMonths { get; set; }
        public bool LowIncomeVacancyOlderThanThreeMonths { get; set; }
        public List<StandardCategoryCompliance> StandardCategoryCompliances { get; set; }
        public List<QuarterlySubmissionStatus> QuarterlySubmissionStatuses { get; set; }

        public struct StandardCategoryCompliance
        {
            /// <summary>
            /// Standards met out of the category's count, for example 4 of 6, leaving 2 not met.
            /// </summary>
            public int StandardsMet { get; set; }
            public int StandardsCount { get; set; }
        }

        public struct QuarterlySubmissionStatus
        {
            /// <summary>
            /// "Mid-Range Report".
            /// </summary>
            public string ReportName { get; set; }

            /// <summary>
            /// Both dates are nullable, so a report row can lack a submission date, a due date, or
            /// both.
            /// </summary>
            public DateTime? SubmissionDate { get; set; }

            public DateTime? DueDate { get; set; }

            /// <summary>
            /// Negative if not yet due.
            /// </summary>
            public int? DaysLate { get; set; }

            /// <summary>
            /// Because this is a struct field, its default is false for any element created without
            /// setting it.
            /// </summary>
            public bool AgencyIsReportingEntity { get; set; }
        }
    }
}

/*
 * Holds a standards history view: all and shown history dates, the goal nesting, a report file
 * name, an email success message, an agency name and met and not-met totals for a 24-month window.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.OsReport
{
    public class OsHistoryViewModel
    {
        public List<DateTime> AllHistoryDates { get; set; }
        public List<DateTime> HistoryDates { get; set; }
        public List<GoalViewModel> Goals { get; set; }
        public string OsHistoryReportFileName { get; set; }
        public string EmailSentSuccessMessage { get; set; }
        public string AgencyName { get; set; }
        public int TotalMetPast24Months { get; set; }
        public int TotalNotMetPast24Months { get; set; }
        public int TotalStatusesPast24Months { get; set; }
        public string Past24MonthsCellHeader { get; set; }
    }
}

/*
 * Per-agency row of submission and lock dates for a report's target period and its four quarters,
 * with each period in its own nullable column. Its two methods map a ReportQuarter value onto
 * those columns, so a caller can get the date for a period, or for the period before it, without
 * naming a column. Both methods throw NotImplementedException for any value outside the five
 * handled cases.
 */
using COPOSWeb.Enums;

namespace COPOSWeb.Repository
{
    public class VWReportSubmissionDates
    {
        private readonly COPOSWebContext _context;

        public VWReportSubmissionDates(COPOSWebContext context)
        {
            _context = context;
        }

        public int AgencyId { get; set; }
        public string AgencyName { get; set; }
        public DateTime? TargetSubmissionDate { get; set; }
        public DateTime? Q1SubmissionDate { get; set; }
        public DateTime? Q2SubmissionDate { get; set; }
        public DateTime? Q3SubmissionDate { get; set; }
        public DateTime? Q4SubmissionDate { get; set; }
        public DateTime? TargetLockDate { get; set; }
        public DateTime? Q1LockDate { get; set; }
        public DateTime? Q2LockDate { get; set; }
        public DateTime? Q3LockDate { get; set; }
        public DateTime? Q4LockDate { get; set; }
        public int ReportId { get; set; }
        public bool AgencyIsReportingEntity { get; set; }
        public bool AgencyIsMelbenex { get; set; }

        /// <summary>
        /// Returns the submission column that matches the quarter; for example, Third gives
        /// Q3SubmissionDate. The result is null when that date is unset. Lock dates cannot be
        /// reached through this method.
        /// </summary>
        public DateTime? GetSubmissionDate(ReportQuarter quarter)
        {
            switch (quarter)
            {
                case ReportQuarter.Target:
                    return TargetSubmissionDate;
                case ReportQuarter.First:
                    return Q1SubmissionDate;
                case ReportQuarter.Second:
                    return Q2SubmissionDate;
                case ReportQuarter.Third:
                    return Q3SubmissionDate;
                case ReportQuarter.Fourth:
                    return Q4SubmissionDate;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Steps back one period: First gives TargetSubmissionDate, Fourth gives Q3SubmissionDate,
        /// and Target gives null because no period comes before it. A null result can therefore
        /// mean either that there is no earlier period or that its date is unset.
        /// </summary>
        public DateTime? GetPreviousQuarterSubmissionDate(ReportQuarter quarter)
        {
            switch (quarter)
            {
                case ReportQuarter.Target:
                    return null;
                case ReportQuarter.First:
                    return TargetSubmissionDate;
                case ReportQuarter.Second:
                    return Q1SubmissionDate;
                case ReportQuarter.Third:
                    return Q2SubmissionDate;
                case ReportQuarter.Fourth:
                    return Q3SubmissionDate;
                default:
                    throw new NotImplementedException();
            }
        }
    }
}

/*
 * Describes one alert row. CreatedDate, WorkedDate, ReportId and ReportYear are nullable, Worked
 * and Hidden are plain flags, and the type does not tie WorkedDate to Worked.
 */
using System;

namespace COPOSWeb.Repository.ViewModel.Alerts
{
    public class AlertViewModel
    {
        public int Id { get; set; }
        public string AgencyName { get; set; }
        public string AgencyShortName { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string AlertText { get; set; }
        public bool IsProgramSpecialistAlert { get; set; }
        public string LinkHref { get; set; }
        public string Description { get; set; }
        public int? ReportId { get; set; }
        public bool Worked { get; set; }
        public DateTime? WorkedDate { get; set; }
        public bool Hidden { get; set; }
        public string ReportName { get; set; }
        public int? ReportYear { get; set; }
    }
}

/*
 * One part of a report, holding section models, initiative details and initiative report sections,
 * plus the same report, user and agency names, file name and generated-on string that
 * FullReportViewModel carries.
 */
using COPOSWeb.Repository.ViewModel.InitiativeManagement;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.ReportSection
{
    public class ReportPartViewModel
    {
        public List<ReportSectionViewModel> ReportSections { get; set; }
        public List<InitiativeDetailsViewModel> InitiativeDetails { get; set; }
        public List<ReportSectionViewModel> InitiativeReports { get; set; }
        public string ReportName { get; set; }
        public string LoggedInUserName { get; set; }
        public string AgencyName { get; set; }
        public string Filename { get; set; }
        public string GeneratedOn { get; set; }
    }
}

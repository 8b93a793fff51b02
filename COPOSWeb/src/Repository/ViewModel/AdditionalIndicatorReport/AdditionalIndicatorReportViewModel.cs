/*
 * Carries one named report and a flat list of answers, each tagged with its section and agency
 * name; Answers is null until assigned.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.AdditionalIndicatorReport
{
    public class AdditionalIndicatorReportViewModel
    {
        public string ReportName { get; set; }
        public List<AdditionalIndicatorReportAnswerViewModel> Answers { get; set; }
    }

    public class AdditionalIndicatorReportAnswerViewModel
    {
        public string SectionName { get; set; }
        public string AgencyName { get; set; }
        public string Answer { get; set; }
    }
}

/*
 * Maps a question and heading in one report to their counterparts in the previous report, with a
 * lower and upper variance and whether a note is required. Report ids and variances are strings
 * here, so they must be parsed before any numeric comparison.
 */
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel.ContentManagement
{
    public class YearToYearManagementViewModel
    {
        public List<SectionDTO> Sections { get; set; }
        public List<YearToYearMapViewModel> YearToYearMaps { get; set; }
    }

    public class YearToYearMapViewModel
    {
        public string ThisQuestionText { get; set; }
        public string LastQuestionText { get; set; }
        public string ThisHeadingText { get; set; }
        public string LastHeadingText { get; set; }
        public string ThisReportId { get; set; }
        public string LastReportId { get; set; }
        public string LowerVariance { get; set; }
        public string UpperVariance { get; set; }
        public bool RequiresNote { get; set; }
    }
}

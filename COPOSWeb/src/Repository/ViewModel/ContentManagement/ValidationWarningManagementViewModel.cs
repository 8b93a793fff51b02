/*
 * Holds validation warnings for a question and heading pair. A value is tested by up to two
 * comparisons, each an operator string and a value string, joined by LogicalOperator. The values
 * stay strings, so any numeric test must parse them first.
 */
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel.ContentManagement
{
    public class ValidationWarningManagementViewModel
    {
        public List<SectionDTO> Sections { get; set; }
        public List<ValidationWarningViewModel> ValidationWarnings { get; set; }
    }

    public class ValidationWarningViewModel
    {
        public int ValidationWarningId { get; set; }
        public string QuestionText { get; set; }
        public string HeadingText { get; set; }
        public string ComparisonOperator1 { get; set; }
        public string Value1 { get; set; }
        public string LogicalOperator { get; set; }
        public string ComparisonOperator2 { get; set; }
        public string Value2 { get; set; }
    }
}

/*
 * Holds validation rules for management. Each rule compares a left group of question and heading
 * items with a right group, each group having its own operator, joins the two by Operator, and
 * reports ErrorMessage at Severity.
 */
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel.ContentManagement
{
    public class ValidationRuleManagementViewModel
    {
        public List<SectionDTO> Sections { get; set; }
        public List<ValidationRuleViewModel> ValidationRules { get; set; }
    }

    public class ValidationRuleViewModel
    {
        public int ValidationRuleId { get; set; }
        public string ErrorMessage { get; set; }
        public string Severity { get; set; }
        public List<GroupItemViewModel> LeftGroupItems { get; set; }
        public string LeftGroupOperator { get; set; }
        public List<GroupItemViewModel> RightGroupItems { get; set; }
        public string RightGroupOperator { get; set; }
        /// <summary>
        /// Operator, both group operators and Severity are plain strings, so nothing here limits
        /// them to a fixed set of values.
        /// </summary>
        public string Operator { get; set; }
    }
}

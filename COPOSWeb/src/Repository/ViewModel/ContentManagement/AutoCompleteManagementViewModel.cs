/*
 * Holds the auto-complete rule management page data: the sections, plus rules that each pair a
 * left and a right list of question and heading items. Only the right group carries an operator,
 * and it is a free string.
 */
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel.ContentManagement
{
    public class AutoCompleteManagementViewModel
    {
        public List<SectionDTO> Sections { get; set; }

        public List<AutoCompleteRuleViewModel> AutoCompleteRules { get; set; }
    }

    public class AutoCompleteRuleViewModel
    {
        public int AutoCompleteId { get; set; }
        public string SectionName { get; set; }
        public List<GroupItemViewModel> LeftGroupItems { get; set; }
        public List<GroupItemViewModel> RightGroupItems { get; set; }
        public string RightGroupOperator { get; set; }
    }
}

/*
 * Bundles the lookup lists a content management page needs with a flag that gates content edits.
 * GroupItemViewModel, a question text and heading text pair, is the item type that the
 * auto-complete and validation rule view models use in their groups.
 */
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel.ContentManagement
{
    public class ContentManagementViewModel
    {
        public List<PartDTO> Parts { get; set; }
        public List<SectionTypeDTO> SectionTypes { get; set; }
        public List<AnswerTypeDTO> AnswerTypes { get; set; }
        public List<QuestionTypeDTO> QuestionTypes { get; set; }
        public List<HeadingTypeDTO> HeadingTypes { get; set; }
        public bool ContentChangesAllowed { get; set; }
    }
    
    public class GroupItemViewModel
    {
        public string QuestionText { get; set; }
        public string HeadingText { get; set; }
    }
}

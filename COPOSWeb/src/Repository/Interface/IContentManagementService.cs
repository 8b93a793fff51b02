/*
 * A contract for managing report content made of parts, sections, questions and headings. Each of
 * these four has the same save, move and delete trio, and every call returns the whole
 * ContentManagementViewModel. A second group builds view models for autocomplete, validation
 * rules, validation warnings and year-to-year settings, scoped by report and an optional section.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.ContentManagement;

namespace COPOSWeb.Repository.Interface
{
    public interface IContentManagementService
    {
        /// <summary>
        /// Only this get takes a reportId and matrixSectionsOnly; the save, move and delete calls
        /// find their target by id or DTO alone.
        /// </summary>
        ContentManagementViewModel GetContentManagementViewModel(int reportId, bool matrixSectionsOnly, Guid userLoginGuid);
        ContentManagementViewModel SavePart(PartDTO part, Guid userLoginGuid);
        /// <summary>
        /// direction is a free-form string, unlike the bool up used by the help-link and
        /// discretionary-question move calls.
        /// </summary>
        ContentManagementViewModel MovePart(int partId, string direction, Guid userLoginGuid);
        ContentManagementViewModel DeletePart(int partId, Guid userLoginGuid);
        ContentManagementViewModel SaveSection(SectionDTO section, Guid userLoginGuid);
        ContentManagementViewModel MoveSection(int sectionId, string direction, Guid userLoginGuid);
        ContentManagementViewModel DeleteSection(int sectionId, Guid userLoginGuid);
        ContentManagementViewModel SaveQuestion(QuestionDTO question, Guid userLoginGuid);
        ContentManagementViewModel MoveQuestion(int questionId, string direction, Guid userLoginGuid);
        ContentManagementViewModel DeleteQuestion(int questionId, Guid userLoginGuid);
        ContentManagementViewModel SaveHeading(HeadingDTO heading, Guid userLoginGuid);
        ContentManagementViewModel MoveHeading(int headingId, string direction, Guid userLoginGuid);
        ContentManagementViewModel DeleteHeading(int headingId, Guid userLoginGuid);

        /// <summary>
        /// sectionId is nullable in all four of these calls, while reportId is required.
        /// </summary>
        AutoCompleteManagementViewModel GetAutoCompleteManagementViewModel(int reportId, int? sectionId, Guid userLoginGuid);
        ValidationRuleManagementViewModel GetValidationRuleManagementViewModel(int reportId, int? sectionId, Guid userLoginGuid);
        ValidationWarningManagementViewModel GetValidationWarningManagementViewModel(int reportId, int? sectionId, Guid userLoginGuid);
        YearToYearManagementViewModel GetYearToYearManagementViewModel(int reportId, int? sectionId, Guid userLoginGuid);
    }
}

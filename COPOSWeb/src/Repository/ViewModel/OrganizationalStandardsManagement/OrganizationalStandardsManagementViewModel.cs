/*
 * Models documentation types and how they attach to standards: each standard carries groups, and
 * each group lists documentation type ids. A separate model holds goals, categories and standards
 * for standards management.
 */
using COPOSWeb.Repository.DTO;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.OrganizationalStandardsManagement
{
    public class DocumentationTypeManagementViewModel
    {
        public List<DocumentationTypeViewModel> DocumentationTypes { get; set; }

        public List<StandardDocumentationTypesViewModel> StandardDocumentationTypes { get; set; }
    }

    public class DocumentationTypeViewModel
    {
        public int Id { get; set; }

        public string DocumentationTypeText { get; set; }

        /// <summary>
        /// CanBeDeleted is stored, not derived from the groups that reference this type's Id.
        /// </summary>
        public bool CanBeDeleted { get; set; }
    }

    public class StandardDocumentationTypesViewModel
    {
        public int StandardId { get; set; }

        public string StandardText { get; set; }

        public int ValidationType { get; set; }

        public List<StandardDocumentationTypeGroupViewModel> Groups { get; set; }
    }

    public class StandardDocumentationTypeGroupViewModel
    {
        public int Id { get; set; }

        /// <summary>
        /// ValidationType is an int at both the standard and the group level, with no enum naming
        /// its values.
        /// </summary>
        public int ValidationType { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// Groups refer to documentation types by Id only, matching DocumentationTypeViewModel.Id.
        /// A different class with the same name exists in the OsDocument namespace.
        /// </summary>
        public List<int> DocumentationTypeIds { get; set; }
    }

    public class StandardDocumentationTypeGroupItemViewModel
    {
        public int Id { get; set; }

        public int DocumentationTypeId { get; set; }
    }

    public class OrganizationalStandardsManagementViewModel
    {
        public List<GoalDTO> Goals { get; set; }

        public List<CategoryDTO> Categories { get; set; }

        public List<StandardDTO> Standards { get; set; }
    }
}

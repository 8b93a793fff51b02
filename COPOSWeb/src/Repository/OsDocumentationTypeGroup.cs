using COPOSWeb.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace COPOSWeb.Repository
{
    /// <summary>
    /// Set of documentation types under one standard, checked together by a validation rule.
    /// </summary>
    public class OsDocumentationTypeGroup
    {
        public OsDocumentationTypeGroup()
        {
            OsDocumentationTypeGroupDocumentationTypes = new HashSet<OsDocumentationTypeGroupDocumentationType>();
        }

        public int DocumentationTypeGroupId { get; set; }
        public string GroupText { get; set; }
        public int StandardId { get; set; }
        public int GroupOrder { get; set; }
        public int DocumentationGroupValidationType { get; set; }  // Validation between the standard's groups
        public int DocumentationValidationType { get; set; }  // Validation between the documentation types within the group

        public virtual OsStandard Standard { get; set; }
        public virtual ICollection<OsDocumentationTypeGroupDocumentationType> OsDocumentationTypeGroupDocumentationTypes { get; set; }

        /// <summary>
        /// Returns a list of the documentation type IDs within a group which fail the group's validation rule.
        /// </summary>
        public List<int> GetInvalidTypesInGroup(List<int> selectedDocumentationTypeIds)
        {
            // Group members in collection order; this order carries into the returned list.
            List<int> groupDocTypeIds = OsDocumentationTypeGroupDocumentationTypes.Select(t => t.DocumentationTypeId).ToList();

            // A list of all the readonly documents which ARE attached to the agency
            List<int> selectedDocTypeIds = new List<int>();

            // Keeps only the selected IDs that belong to this group.
            foreach (OsDocumentationTypeGroupDocumentationType typeGroupType in OsDocumentationTypeGroupDocumentationTypes)
            {
                if (selectedDocumentationTypeIds.Contains(typeGroupType.DocumentationTypeId))
                    selectedDocTypeIds.Add(typeGroupType.DocumentationTypeId);
            }

            List<int> issueTypeIds = new List<int>();

            // The rule is read from DocumentationValidationType and cast to the enum.
            DocumentationValidationType groupValidationEnum = (DocumentationValidationType)DocumentationValidationType;

            if (groupValidationEnum == COPOSWeb.Enums.DocumentationValidationType.MustSelectAll)
            {
                // Inverse logic from how errors are worded.
                // All is selected. Issues will contain all docTypes which have not been atached to the
                // agency, and suggest errors/issues with each one.
                foreach (int docType in groupDocTypeIds)
                {
                    if (!selectedDocTypeIds.Contains(docType))
                        issueTypeIds.Add(docType);
                }
            }
            else if (groupValidationEnum == COPOSWeb.Enums.DocumentationValidationType.MustSelectAtLeastOne)
            {
                // Inverse logic from how errors are worded.
                // Issues will contain all docTypes if none is selected, suggesting clicking error/button on any of them.
                if (selectedDocTypeIds.Count == 0)
                    issueTypeIds.AddRange(groupDocTypeIds);
            }
            else if (groupValidationEnum == COPOSWeb.Enums.DocumentationValidationType.MustSelectExactlyOne)
            {
                if (selectedDocTypeIds.Count != 1)
                    // If more than one is atached to the agency, issues will contain all ReadonlyDocType IDs;
                    // if none is, all the group's docTypes.
                    issueTypeIds.AddRange(selectedDocTypeIds.Count == 0 ? groupDocTypeIds : selectedDocTypeIds);
            }
            else
            {
                // Any rule value outside the three handled cases throws instead of passing
                // validation.
                throw new NotImplementedException();
            }

            return issueTypeIds;
        }
    }
}

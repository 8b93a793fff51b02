/*
 * Groups documentation type options under one heading, identified by DocumentationTypeGroupId.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.OsReport
{
    public class DocumentationTypeGroupViewModel
    {
        public int DocumentationTypeGroupId { get; set; }
        public string GroupText { get; set; }
        public List<DocumentationTypeViewModel> DocumentationTypes { get; set; }
    }
}

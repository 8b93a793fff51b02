/*
 * Result of saving a section: validity, the section name, a list of validation error strings and a
 * save label.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.ReportSection
{
    public class SaveSectionViewModel
    {
        public bool SectionIsValid { get; set; }
        public string SectionName { get; set; }
        public List<string> ValidationErrors { get; set; }
        public string SaveLabelText { get; set; }
    }
}

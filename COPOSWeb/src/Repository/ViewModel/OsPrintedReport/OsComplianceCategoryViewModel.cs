/*
 * Groups compliance standard rows under one named category that is flagged as private or public.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.OsPrintedReport
{
    public class OsComplianceCategoryViewModel
    {
        public bool IsPrivate { get; set; }
        public string CategoryName { get; set; }
        public List<OsComplianceStandardViewModel> Standards { get; set; }
    }
}

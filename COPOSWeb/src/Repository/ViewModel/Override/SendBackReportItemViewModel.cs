/*
 * One send-back report row for an agency: its index, module and item names, a note, a completion
 * flag and the list of old-to-new value changes.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.Override
{
    public class SendBackReportItemViewModel
    {
        public string AgencyName { get; set; }
        public int Index { get; set; }
        public string ModuleName { get; set; }
        public string ItemName { get; set; }
        public string MelbenexNote { get; set; }
        public bool IsComplete { get; set; }
        public List<SendBackReportChangeViewModel> Changes { get; set; }
    }
}

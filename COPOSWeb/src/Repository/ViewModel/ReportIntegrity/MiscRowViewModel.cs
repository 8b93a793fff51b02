/*
 * One miscellaneous row with a name, value, status, optional sub-text and its list of cells.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.ReportIntegrity
{
    public class MiscRowViewModel
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public int Status { get; set; }
        public List<MiscCellViewModel> Cells { get; set; }
        public string SubText { get; set; }
    }
}

/*
 * A report grid cell, holding the list of inputs shown in it.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.ReportSection
{
    public class ReportCellViewModel
    {
        public List<ReportInputViewModel> Inputs { get; set; }
    }
}

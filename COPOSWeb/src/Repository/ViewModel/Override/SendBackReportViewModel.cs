/*
 * A send-back report for one report year, made of item rows.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.Override
{
    public class SendBackReportViewModel
    {
        public int ReportYear { get; set; }
        public List<SendBackReportItemViewModel> Items { get; set; }
    }
}

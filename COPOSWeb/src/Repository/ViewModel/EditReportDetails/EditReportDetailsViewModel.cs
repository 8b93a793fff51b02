/*
 * Pairs the report list with the work type list for the page that edits report details.
 */
using System.Collections.Generic;
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel.EditReportDetails
{
    public class EditReportDetailsViewModel
    {
        public List<ReportDTO> Reports { get; set; }
        public List<WorkTypeDTO> WorkTypes { get; set; }
    }
}

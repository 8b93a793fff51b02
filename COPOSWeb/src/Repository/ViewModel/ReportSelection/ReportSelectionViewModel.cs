/*
 * Feeds report selection with available reports, work types and the user's bookmark model.
 */
using COPOSWeb.Repository.DTO;

using COPOSWeb.Repository.ViewModel.UserBookmark;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.ReportSelection
{
    public class ReportSelectionViewModel
    {
        public List<ReportDTO> Reports { get; set; }
        public List<WorkTypeDTO> WorkTypes { get; set; }
        public UserBookmarkViewModel UserBookmark { get; set; }
    }
}

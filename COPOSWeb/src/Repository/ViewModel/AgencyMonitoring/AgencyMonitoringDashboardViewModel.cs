/*
 * Wraps per-agency monitoring rows for a dashboard; the list starts null.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.AgencyMonitoring
{
    public class AgencyMonitoringDashboardViewModel
    {
        public List<AgencyMonitoringViewModel> AgencyMonitoringViewModels { get; set; }
    }
}

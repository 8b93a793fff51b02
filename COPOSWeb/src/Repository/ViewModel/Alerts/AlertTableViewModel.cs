/*
 * Pairs a table heading with the alerts listed under it; Alerts starts null.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.Alerts
{
    public class AlertTableViewModel
    {
        public string TableHeaderText { get; set; }

        public List<AlertViewModel> Alerts { get; set; }
    }
}

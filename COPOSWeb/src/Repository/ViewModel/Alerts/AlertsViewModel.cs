/*
 * Holds an agency id, six visibility flags covering the my and all views of active, hidden and
 * worked alerts, and a program-specialist flag; every flag defaults to false.
 */
namespace COPOSWeb.Repository.ViewModel.Alerts
{
    public class AlertsViewModel
    {
        public int AgencyId { get; set; }

        public bool MyActiveAlertsVisible { get; set; }
        public bool AllActiveAlertsVisible { get; set; }
        public bool MyHiddenAlertsVisible { get; set; }
        public bool AllHiddenAlertsVisible { get; set; }
        public bool MyWorkedAlertsVisible { get; set; }
        public bool AllWorkedAlertsVisible { get; set; }
        public bool IsProgramSpecialistAlerts { get; set; }
    }
}

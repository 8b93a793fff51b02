/*
 * A contract for alerts. It has four table queries (newest, active, hidden and worked) that share
 * one signature, toggles for worked and hidden on a single alert, and bulk marking of an agency's
 * alerts of one AlertType as worked.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel;
using COPOSWeb.Repository.ViewModel.Alerts;

namespace COPOSWeb.Repository.Interface
{
    public interface IAlertService
    {
        AlertTableViewModel GetNewestAlerts(GetAlertsDTO getAlerts, User user, int workTypeId);
        AlertTableViewModel GetActiveAlerts(GetAlertsDTO getAlerts, User user, int workTypeId);
        AlertTableViewModel GetHiddenAlerts(GetAlertsDTO getAlerts, User user, int workTypeId);
        AlertTableViewModel GetWorkedAlerts(GetAlertsDTO getAlerts, User user, int workTypeId);
        AlertsViewModel GetAlertsViewModel(int? agencyId, Guid userLoginGuid);
        /// <summary>
        /// Worked and hidden are separate flags, each set by passing true or false with the alert
        /// id.
        /// </summary>
        void SetAlertWorked(int alertId, bool worked, Guid userLoginGuid);
        void SetAlertHidden(int alertId, bool hidden, Guid userLoginGuid);
        /// <summary>
        /// The three bulk setters differ by the id the alerts relate to: a report, a discretionary
        /// request, or a generic related record. Only the discretionary one takes a User.
        /// </summary>
        void SetReportAlertsOfTypeWorked(int agencyId, AlertType alertType, int reportId);
        void SetDiscretionaryAlertsOfTypeWorked(int agencyId, AlertType alertType, int discretionaryRequestId, User user);
        void SetAlertsOfTypeWorked(int agencyId, AlertType alertType, int relatedRecordId);
    }
}

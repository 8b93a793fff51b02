/*
 * Reads and updates alert rows for an alerts dashboard, filtered by user, agency and work type.
 * The four public list getters each choose alerts by their Worked and Hidden flags, build a header
 * title, and pass the query to _GetAlertViewModels. That method applies the role and permission
 * filters, sorting and an optional cap, then maps each row and its report into an AlertViewModel,
 * taking the link from _GetAlertLinkHref. GetAlertsViewModel decides which lists the page shows.
 * The single-alert setters find the user from a login GUID, check UserCanUpdateAlert and save; the
 * bulk setters mark every matching alert worked.
 */
using Microsoft.AspNetCore.DataProtection.Repositories;
using Microsoft.EntityFrameworkCore;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.Alerts;
using COPOSWeb.Repository.ViewModel;
using COPOSWeb.ExtensionMethods;
using System.Collections.Generic;
using COPOSWeb.Enums;

namespace COPOSWeb.Repository.Service.AlertService
{
    /// <summary>
    /// Every query and save goes through the one context given to the constructor, so the methods
    /// see and change the same tracked entities.
    /// </summary>
    public class AlertService : IAlertService, IDisposable
    {
        /// <summary>
        /// Owned by this service once passed in: Dispose disposes it, so the context must not be
        /// used after the service is disposed.
        /// </summary>
        private readonly COPOSWebContext _context;

        public AlertService(COPOSWebContext context)
        {
            _context = context;
        }

        public void Dispose()
        {
            _context.Dispose();
        }

        /// <summary>
        /// Maps a work type id to the label used in table titles. Only CSBG and WAP are handled and
        /// any other id throws. Each public getter builds its title before querying, so an unknown
        /// work type fails before any database work.
        /// </summary>
        private string _GetWorkTypeName(int workTypeId)
        {
            if (workTypeId == (int)WorkTypeEnum.CSBG)
                return "CSBG";
            else if (workTypeId == (int)WorkTypeEnum.WAP)
                return "WAP";
            else
                throw new NotImplementedException();
        }

        /// <summary>
        /// Returns null for a null user. Same unworked, unhidden filter as GetActiveAlerts, with a
        /// different title, and capped at twenty rows.
        /// </summary>
        public AlertTableViewModel? GetNewestAlerts(GetAlertsDTO getAlerts, User user, int workTypeId)
        {
            if (user == null)
                return null;

            var alerts = _context.Alerts
                .Where(a => a.Worked == false && a.Hidden == false)
                .Include(a => a.Agency);

            // The title is evaluated before _GetAlertViewModels runs, so _GetWorkTypeName throws
            // first for an unsupported work type.
            return new AlertTableViewModel()
            {
                TableHeaderText = $"My Newest {_GetWorkTypeName(workTypeId)} Alerts",
                Alerts = _GetAlertViewModels(alerts, user, getAlerts, 20, workTypeId)
            };
        }

        public AlertTableViewModel? GetActiveAlerts(GetAlertsDTO getAlerts, User user, int workTypeId)
        {
            if (user == null)
                return null;

            var alerts = _context.Alerts
                .Include(a => a.Agency)
                .Where(a => a.Worked == false && a.Hidden == false);

            var title = $"All Active {_GetWorkTypeName(workTypeId)} Alerts";

            // Only an explicit true switches the title to "My"; false or null keeps "All". The
            // rows themselves only change with this flag on the program specialist path in
            // _GetAlertViewModels.
            if (getAlerts.MonitoredAgenciesOnly == true)
                title = $"My Active {_GetWorkTypeName(workTypeId)} Alerts";

            return new AlertTableViewModel()
            {
                TableHeaderText = title,
                Alerts = _GetAlertViewModels(alerts, user, getAlerts, 20, workTypeId)
            };
        }

        public AlertTableViewModel? GetHiddenAlerts(GetAlertsDTO getAlerts, User user, int workTypeId)
        {
            if (user == null)
                return null;

            var alerts = _context.Alerts
                .Include(a => a.Agency)
                .Where(a => a.Worked == false && a.Hidden == true);

            var title = $"All Hidden {_GetWorkTypeName(workTypeId)} Alerts";

            if (getAlerts.MonitoredAgenciesOnly == true)
                title = $"My Hidden {_GetWorkTypeName(workTypeId)} Alerts";

            // Hidden and worked lists pass null for the cap, so they return every matching row.
            return new AlertTableViewModel()
            {
                TableHeaderText = title,
                Alerts = _GetAlertViewModels(alerts, user, getAlerts, null, workTypeId)
            };
        }

        public AlertTableViewModel? GetWorkedAlerts(GetAlertsDTO getAlerts, User user, int workTypeId)
        {
            if (user == null)
                return null;

            var alerts = _context.Alerts
                .Include(a => a.Agency)
                .Where(a => a.Worked == true && a.Hidden == false);

            var title = $"All Worked {_GetWorkTypeName(workTypeId)} Alerts";

            if (getAlerts.MonitoredAgenciesOnly == true)
                title = $"My Worked {_GetWorkTypeName(workTypeId)} Alerts";

            return new AlertTableViewModel()
            {
                TableHeaderText = title,
                Alerts = _GetAlertViewModels(alerts, user, getAlerts, null, workTypeId)
            };
        }
    
        /// <summary>
        /// Narrows an already state-filtered alert query in a fixed order: work type, access
        /// checks, program specialist or agency alert path, sort, cap. It then loads the reports
        /// and maps the rows. Non-administrators get an empty list when they ask for program
        /// specialist alerts or for an agency other than their own. For example, a User with
        /// AgencyId 5 who sends AgencyId 8, or sends null, gets no rows.
        /// </summary>
        private List<AlertViewModel> _GetAlertViewModels(IQueryable<Alert> alerts, User user, GetAlertsDTO getAlerts, int? numAlerts, int workTypeId)
        {
            alerts = alerts.Where(a => a.WorkTypeId == workTypeId);

            if (user.UserTypeId != (int)UserTypeEnum.SystemAdministrator && getAlerts.IsProgramSpecialistAlerts)
                return new List<AlertViewModel>();

            if (user.UserTypeId != (int)UserTypeEnum.SystemAdministrator && getAlerts.AgencyId != user.AgencyId)
                return new List<AlertViewModel>();
                            
            // Program specialist alerts skip the role-based type filter below. Only the agency
            // ownership filter applies to them, and only when MonitoredAgenciesOnly is true.
            if (getAlerts.IsProgramSpecialistAlerts)
            {
                alerts = alerts.Where(a => a.IsProgramSpecialistAlert == true);

                if (getAlerts.MonitoredAgenciesOnly == true)
                {
                    //get program specialists only their agencies
                    if (workTypeId == (int)WorkTypeEnum.CSBG)
                        alerts = alerts.Where(a => a.Agency.SpecialistId == user.UserId);
                    else if (workTypeId == (int)WorkTypeEnum.WAP)
                        alerts = alerts.Where(a => a.Agency.WeatherizationMonitorId == user.UserId);
                }
            }
            else
            {
                alerts = alerts.Where(a => a.IsProgramSpecialistAlert == false);

                // Zero and null both mean "all agencies" for an administrator. Non-administrators
                // already had this id checked against their own agency above.
                if (getAlerts.AgencyId != 0 && getAlerts.AgencyId != null)
                    alerts = alerts.Where(a => a.AgencyId == getAlerts.AgencyId);

                // Distinct report ids taken after the type and agency filters but before the
                // permission filter. They are the candidate reports for the report-bound submitted
                // alert types matched at the end.
                var alertReportIds = alerts.Where(a => a.ReportId != null).Select(a => (int)a.ReportId).Distinct().ToList();
                var allowedOverrideAlertReportIds = new List<int>();

                // Three allow-lists feed the final filter: plain alert types, standard ids for
                // timeframe alerts, and report ids for the submitted work plan and questionnaire
                // alerts.
                var allowedAlertTypes = new List<int>();
                var allowedTimeframeAlertStandardIds = new List<int?>();

                if (user.IsUserType(UserTypeEnum.User))
                {
                    // Work plan alert types need read or write access. On WAP, a user without
                    // either still sees send-back review alerts.
                    if (user.WorkPlanReadAccess == true || user.WorkPlanWriteAccess == true)
                    {
                        allowedAlertTypes.Add((int)AlertType.AgencyWorkPlanReturned);
                        allowedAlertTypes.Add((int)AlertType.AgencyWorkPlanAvailableAlert);
                        allowedAlertTypes.Add((int)AlertType.AgencyOsAlert);
                        allowedAlertTypes.Add((int)AlertType.AgencySendBackReviewNeeded);
                    }
                    else if(workTypeId == (int)WorkTypeEnum.WAP)
                    {
                        allowedAlertTypes.Add((int)AlertType.AgencySendBackReviewNeeded);
                    }

                    if (user.OsApprovalDelegation.IsTrue())
                        allowedAlertTypes.Add((int)AlertType.MelbenexOsAlert);

                    allowedAlertTypes.Add((int)AlertType.AgencyQuestionnaireReturned);

                    // Timeframe alerts are limited to standards in the categories where this user
                    // holds write access in OsPermissions. The ids are nullable so they can be
                    // compared with the alert's StandardId.
                    allowedTimeframeAlertStandardIds = _context.OsPermissions
                        .Where(p => p.UserId == user.UserId)
                            .Where(p => p.WriteAccess == true)
                        .SelectMany(p => p.Category.OsStandards)
                        .Select(s => (int?)s.StandardId)
                        .ToList();

                    // With report submission delegation, a report qualifies only if
                    // UserHasFullReportReadWritePermissions approves the user's permissions over
                    // all of that report's parts. This runs two queries for each report id.
                    if (user.ReportSubmissionDelegation.IsTrue())
                    {
                        foreach (int reportId in alertReportIds)
                        {
                            var partIds = _context.Parts
                                .Where(p => p.ReportId == reportId)
                                .Select(p => p.PartId)
                                .ToList();

                            var userPermissions = _context.UserPermissions
                                .Where(p => p.UserId == user.UserId)
                                .Where(p => partIds.Contains(p.PartId))
                                .ToList();

                            var hasFullReadWrite = UserPermission.UserHasFullReportReadWritePermissions(UserTypeEnum.User, partIds, userPermissions);

                            if (hasFullReadWrite)
                                allowedOverrideAlertReportIds.Add(reportId);
                        }
                    }
                }
                else if (user.IsUserType(UserTypeEnum.LocalAdministrator))
                {
                    // Local administrators get a fixed set of agency types, every standard, and
                    // every candidate report.
                    allowedAlertTypes.Add((int)AlertType.AgencyWorkPlanReturned);
                    allowedAlertTypes.Add((int)AlertType.AgencyWorkPlanAvailableAlert);
                    allowedAlertTypes.Add((int)AlertType.AgencyOsAlert);
                    allowedAlertTypes.Add((int)AlertType.AgencyQuestionnaireReturned);
                    allowedAlertTypes.Add((int)AlertType.AgencySendBackReviewNeeded);
                    allowedAlertTypes.Add((int)AlertType.AgencyDiscretionaryRequestReturned);
                    allowedAlertTypes.Add((int)AlertType.AgencyOverrideReturned);
                    allowedAlertTypes.Add((int)AlertType.AgencyEquipmentDisposalRequestReturned);
                    allowedAlertTypes.Add((int)AlertType.AgencyVehicleDisposalRequestReturned);

                    if (user.OsApprovalDelegation.IsTrue())
                        allowedAlertTypes.Add((int)AlertType.MelbenexOsAlert);

                    allowedTimeframeAlertStandardIds = _context.OsStandards
                        .Select(s => (int?)s.StandardId)
                        .ToList();

                    allowedOverrideAlertReportIds = alertReportIds;
                }
                else if (user.IsUserType(UserTypeEnum.ExecutiveDirector) ||
                    user.IsUserType(UserTypeEnum.SystemAdministrator))
                {
                    // Executive directors and system administrators get the local administrator
                    // set plus the override and executive director alert types.
                    allowedAlertTypes.Add((int)AlertType.MelbenexOsAlert);
                    allowedAlertTypes.Add((int)AlertType.MelbenexOverrideRecieved);
                    allowedAlertTypes.Add((int)AlertType.ExecutiveDirectorOverrideAlert);
                    allowedAlertTypes.Add((int)AlertType.AgencyWorkPlanReturned);
                    allowedAlertTypes.Add((int)AlertType.AgencyWorkPlanAvailableAlert);
                    allowedAlertTypes.Add((int)AlertType.AgencyOsAlert);
                    allowedAlertTypes.Add((int)AlertType.AgencyQuestionnaireReturned);
                    allowedAlertTypes.Add((int)AlertType.AgencySendBackReviewNeeded);
                    allowedAlertTypes.Add((int)AlertType.AgencyDiscretionaryRequestReturned);
                    allowedAlertTypes.Add((int)AlertType.AgencyOverrideReturned);
                    allowedAlertTypes.Add((int)AlertType.AgencyEquipmentDisposalRequestReturned);
                    allowedAlertTypes.Add((int)AlertType.AgencyVehicleDisposalRequestReturned);

                    allowedTimeframeAlertStandardIds = _context.OsStandards
                        .Select(s => (int?)s.StandardId)
                        .ToList();

                    allowedOverrideAlertReportIds = alertReportIds;
                }
                else
                    throw new NotImplementedException();

                // && binds tighter than ||, so an alert passes if any of four terms holds: its
                // type is allowed; it is a timeframe alert on an allowed standard; or it is one of
                // the two submitted types with a non-null ReportId in the allowed report list.
                alerts = alerts
                    .Where(a => allowedAlertTypes.Contains(a.AlertType)
                        || (a.AlertType == (int)AlertType.AgencyOsTimeframeAlert
                            && allowedTimeframeAlertStandardIds.Contains(a.StandardId))
                        || a.AlertType == (int)AlertType.MelbenexWorkPlanSubmitted
                            && a.ReportId != null
                            && allowedOverrideAlertReportIds.Contains((int)a.ReportId)
                        || a.AlertType == (int)AlertType.MelbenexAgencyQuestionnaireSubmitted
                            && a.ReportId != null
                            && allowedOverrideAlertReportIds.Contains((int)a.ReportId));
            }

            // Sort field and direction are compared case-insensitively. Any direction other than
            // "desc" sorts ascending, and an unknown field leaves the query unordered.
            switch (getAlerts.SortField.ToLower())
            {
                case "agencyname":
                    if (getAlerts.SortDirection.ToLower() == "desc")
                        alerts = alerts.OrderByDescending(a => a.Agency.AgencyName);
                    else
                        alerts = alerts.OrderBy(a => a.Agency.AgencyName);
                    break;
                case "createddate":
                    if (getAlerts.SortDirection.ToLower() == "desc")
                        alerts = alerts.OrderByDescending(a => a.CreatedDate);
                    else
                        alerts = alerts.OrderBy(a => a.CreatedDate);
                    break;
            }

            // Applied after sorting, so with createddate desc the cap keeps the twenty newest.
            if (numAlerts != null)
                alerts = alerts.Take(20);

            // Report ids come from the same sorted and capped query, so only the reports for the
            // returned rows are loaded, in one query, before the alert rows themselves are
            // fetched.
            var reportIds = alerts.Select(r => r.ReportId).ToList();

            var reports = _context.Reports
                .Where(r => reportIds.Contains(r.ReportId))
                .ToList();

            // Each alert is matched to its loaded report in memory. Alerts with a null ReportId
            // get a null report.
            var alertViewModels = alerts.ToList()
                .Select(a => _GetAlertViewModel(a, reports.SingleOrDefault(r => r.ReportId == a.ReportId)))
                .ToList();
                
            return alertViewModels;
        }

        /// <summary>
        /// Flattens an alert and its optional report into the view model. Null strings become "",
        /// null flags become false, and the report name and year are blank or null when there is no
        /// report.
        /// </summary>
        private AlertViewModel _GetAlertViewModel(Alert alert, Report? report)
        {
            var agencyWorkType = "";
            
            // Without a report, the agency short name is taken for CSBG. With a report, it follows
            // the report's own work type.
            if(report == null)
                agencyWorkType = alert.Agency.GetShortName((int)WorkTypeEnum.CSBG);
            else
                agencyWorkType = alert.Agency.GetShortName((int)report.WorkTypeId);

            var alertViewModel = new AlertViewModel()
            {
                Id = alert.Id,
                AgencyName = alert.Agency.AgencyName ?? "",
                AgencyShortName = agencyWorkType,
                CreatedDate = alert.CreatedDate,
                AlertText = alert.AlertText ?? "",
                IsProgramSpecialistAlert = alert.IsProgramSpecialistAlert ?? false,
                LinkHref = _GetAlertLinkHref(alert),
                Description = alert.Description ?? "",
                ReportId = alert.ReportId,
                Worked = alert.Worked ?? false,
                WorkedDate = alert.WorkedDate,
                Hidden = alert.Hidden ?? false,
                ReportName = report == null ? "" : report.Name, 
                ReportYear = report == null ? null : report.StartDate.Value.Year,
            };

            return alertViewModel;
        }

        /// <summary>
        /// Builds the link for each alert type. The agency-side submitted types and the standards
        /// alert set overrideAgencyId, which appends MasqueradeAgencyId for the alert's agency. Any
        /// alert type not listed throws, which fails the whole list being built.
        /// </summary>
        private string _GetAlertLinkHref(Alert alert)
        {
            var href = "";
            var overrideAgencyId = false;

            switch ((AlertType)alert.AlertType)
            {
                case AlertType.MelbenexOsAlert:
                    overrideAgencyId = true;
                    href = $"/Auth/OrganizationalStandards?StandardId={alert.StandardId}";
                    break;
                case AlertType.AgencyOsAlert:
                    href = $"/Auth/OrganizationalStandards?StandardId={alert.StandardId}";
                    break;
                case AlertType.ExecutiveDirectorOverrideAlert:
                    href = $"/Auth/ReportOverride";
                    break;
                case AlertType.AgencyWorkPlanAvailableAlert:
                    href = $"/Auth/CommunityActionPlan";
                    break;
                case AlertType.AgencySendBackReviewNeeded:
                    href = $"/Auth/ReportOverride";
                    break;
                case AlertType.MelbenexOverrideRecieved:
                    href = $"/Admin/ReviewOverrides?AgencyId={alert.AgencyId}";
                    break;
                case AlertType.AgencyWorkPlanReturned:
                    href = $"/Auth/CommunityActionPlan";
                    break;
                case AlertType.MelbenexWorkPlanSubmitted:
                    overrideAgencyId = true;
                    href = $"/Auth/CommunityActionPlan";
                    break;
                case AlertType.AgencyOsTimeframeAlert:
                    href = $"/Auth/OrganizationalStandards?StandardId={alert.StandardId}";
                    break;
                case AlertType.MelbenexDiscretionaryRequestSubmitted:
                    overrideAgencyId = true;
                    href = $"/Auth/ManageDiscretionaryRequests?discretionaryRequestId={alert.DiscretionaryRequestId}";
                    break;
                case AlertType.MelbenexAgencyQuestionnaireSubmitted:
                    overrideAgencyId = true;
                    href = $"/Auth/AgencyQuestionnaire";
                    break;
                case AlertType.AgencyQuestionnaireReturned:
                    href = $"/Auth/AgencyQuestionnaire";
                    break;
                case AlertType.AgencyDiscretionaryRequestReturned:
                    href = $"/Auth/ManageDiscretionaryRequests?discretionaryRequestId={alert.DiscretionaryRequestId}";
                    break;
                case AlertType.AgencyOverrideReturned:
                    href = $"/Auth/ReportOverride";
                    break;
                case AlertType.MelbenexEquipmentDisposalRequestSubmitted:
                    href = $"/Auth/VehicleEquipmentManagement?EquipmentId={alert.RelatedRecordId}";
                    break;
                case AlertType.AgencyEquipmentDisposalRequestReturned:
                    href = $"/Auth/VehicleEquipmentManagement?EquipmentId={alert.RelatedRecordId}";
                    break;
                case AlertType.MelbenexVehicleDisposalRequestSubmitted:
                    href = $"/Auth/VehicleEquipmentManagement?VehicleId={alert.RelatedRecordId}";
                    break;
                case AlertType.AgencyVehicleDisposalRequestReturned:
                    href = $"/Auth/VehicleEquipmentManagement?VehicleId={alert.RelatedRecordId}";
                    break;
                default:
                    throw new NotImplementedException();
            }

            // Appends with & when the link already has a query string, and with ? otherwise. For
            // example, with StandardId 7 and AgencyId 3 the result is
            // "/Auth/OrganizationalStandards?StandardId=7&MasqueradeAgencyId=3". The work plan
            // case gives "/Auth/CommunityActionPlan?MasqueradeAgencyId=3".
            if (href != "" && overrideAgencyId)
            {
                if (href.Contains("?"))
                    href = href + "&MasqueradeAgencyId=" + alert.AgencyId.ToString();
                else
                    href = href + "?MasqueradeAgencyId=" + alert.AgencyId.ToString();
            }

            return href;
        }

        /// <summary>
        /// Decides which alert tables the page shows. It returns null for an unknown login, for
        /// AggregateReadonly users, and for non-administrators asking about another agency. A null
        /// agencyId means the user's own agency.
        /// </summary>
        public AlertsViewModel? GetAlertsViewModel(int? agencyId, Guid userLoginGuid)
        {
            var user = new User(_context).GetUserFromLoginGuid(userLoginGuid);

            if (user == null)
                return null;

            if (agencyId == null)
                agencyId = user.AgencyId;

            if (user.IsUserType(UserTypeEnum.AggregateReadonly))
            {
                return null;
            }
            else
            {
                var programSpecialistAlerts = false;

                // Only a system administrator may view another agency, and doing so marks the view
                // as program specialist mode.
                if (user.AgencyId != agencyId)
                {
                    if (user.UserTypeId == (int)UserTypeEnum.SystemAdministrator)
                    {
                        programSpecialistAlerts = true;
                    }
                    else
                        return null;
                }

                var viewModel = new AlertsViewModel()
                {
                    AgencyId = (int)agencyId,
                    MyActiveAlertsVisible = true,
                    AllActiveAlertsVisible = true,
                    MyHiddenAlertsVisible = true,
                    AllHiddenAlertsVisible = true,
                    MyWorkedAlertsVisible = true,
                    AllWorkedAlertsVisible = true,
                    IsProgramSpecialistAlerts = false,
                };

                // Without AllAlertAccess, the All Hidden and All Worked tables are hidden.
                if (user.AllAlertAccess != true)
                {
                    viewModel.AllHiddenAlertsVisible = false;
                    viewModel.AllWorkedAlertsVisible = false;
                }

                // Non-administrators, and administrators viewing another agency, see only the "My"
                // tables. For example, an administrator on their own agency with agencyId null
                // reaches the next branch. There MyWorked is hidden and IsProgramSpecialistAlerts
                // is set true.
                if (programSpecialistAlerts || !user.IsUserType(UserTypeEnum.SystemAdministrator))
                {
                    viewModel.AllActiveAlertsVisible = false;
                    viewModel.AllHiddenAlertsVisible = false;
                    viewModel.AllWorkedAlertsVisible = false;
                    viewModel.IsProgramSpecialistAlerts = false;
                }
                else if (user.UserTypeId == (int)UserTypeEnum.SystemAdministrator)
                {
                    viewModel.MyWorkedAlertsVisible = false;
                    viewModel.IsProgramSpecialistAlerts = true;
                }
                else
                    return null;

                return viewModel;
            }
        }

        /// <summary>
        /// Silently does nothing for an unknown login, a missing alert, or a user
        /// UserCanUpdateAlert rejects. Saving happens only when the Worked value actually changes.
        /// </summary>
        public void SetAlertWorked(int alertId, bool worked, Guid userLoginGuid)
        {
            var user = new User(_context).GetUserFromLoginGuid(userLoginGuid);

            if (user != null)
            {
                var alert = _context.Alerts.SingleOrDefault(a => a.Id == alertId);

                if (alert != null && UserCanUpdateAlert(alert, user))
                {
                    if (alert.Worked != worked)
                    {
                        alert.Worked = worked;

                        // Marking worked also unhides the alert and stamps the local time.
                        // Unmarking clears the date.
                        if (alert.Worked == true)
                        {
                            alert.Hidden = false;
                            alert.WorkedDate = DateTime.Now;
                        }
                        else
                        {
                            alert.WorkedDate = null;
                        }

                        _context.SaveChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup and permission check as SetAlertWorked, but it saves even when the value is
        /// unchanged, and it leaves Worked and WorkedDate untouched.
        /// </summary>
        public void SetAlertHidden(int alertId, bool hidden, Guid userLoginGuid)
        {
            var user = new User(_context).GetUserFromLoginGuid(userLoginGuid);

            if (user != null)
            {
                var alert = _context.Alerts.SingleOrDefault(a => a.Id == alertId);

                if (alert != null && UserCanUpdateAlert(alert, user))
                {
                    alert.Hidden = hidden;
                    _context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// System administrators may update any alert. Everyone else is limited to alerts of their
        /// own agency that are not program specialist alerts.
        /// </summary>
        private bool UserCanUpdateAlert(Alert alert, User user)
        {
            if (user.UserTypeId != (int)UserTypeEnum.SystemAdministrator &&
                user.AgencyId != alert.AgencyId)
            {
                return false;
            }
            else if (user.UserTypeId != (int)UserTypeEnum.SystemAdministrator &&
                alert.IsProgramSpecialistAlert == true)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Marks worked every alert of the given type and agency that is tied to this report or to
        /// no report at all. No user check is made here.
        /// </summary>
        public void SetReportAlertsOfTypeWorked(int agencyId, AlertType alertType, int reportId)
        {
            var alerts = _context.Alerts
                .Where(a => a.AgencyId == agencyId)
                .Where(a => a.ReportId == reportId || a.ReportId == null)
                .Where(a => a.AlertType == (int)alertType)
                .ToList();

            foreach(var alert in alerts)
            {
                alert.Hidden = false;

                // An existing WorkedDate is kept, so calling this again does not move the date.
                // Hidden is cleared, as in SetAlertWorked.
                if (alert.WorkedDate == null)
                    alert.WorkedDate = DateTime.Now;

                alert.Worked = true;
            }

            _context.SaveChanges();
        }

        /// <summary>
        /// Same marking rules as SetReportAlertsOfTypeWorked, but matched on the discretionary
        /// request id. Alerts with no request id do not match.
        /// </summary>
        public void SetDiscretionaryAlertsOfTypeWorked(int agencyId, AlertType alertType, int discretionaryRequestId, User user)
        {
            var alerts = _context.Alerts
                .Where(a => a.AgencyId == agencyId)
                .Where(a => a.DiscretionaryRequestId == discretionaryRequestId)
                .Where(a => a.AlertType == (int)alertType)
                .ToList();

            foreach (var alert in alerts)
            {
                alert.Hidden = false;

                if (alert.WorkedDate == null)
                    alert.WorkedDate = DateTime.Now;

                alert.Worked = true;
                
            }

            _context.SaveChanges();
        }

        /// <summary>
        /// Same marking rules, matched on RelatedRecordId, the id that the disposal links in
        /// _GetAlertLinkHref point to. With no matches, SaveChanges runs with nothing to write.
        /// </summary>
        public void SetAlertsOfTypeWorked(int agencyId, AlertType alertType, int relatedRecordId)
        {
            var alerts = _context.Alerts
                .Where(a => a.AgencyId == agencyId)
                .Where(a => a.RelatedRecordId == relatedRecordId)
                .Where(a => a.AlertType == (int)alertType)
                .ToList();

            foreach (var alert in alerts)
            {
                alert.Hidden = false;

                if (alert.WorkedDate == null)
                    alert.WorkedDate = DateTime.Now;

                alert.Worked = true;

            }

            _context.SaveChanges();
        }

    }
}

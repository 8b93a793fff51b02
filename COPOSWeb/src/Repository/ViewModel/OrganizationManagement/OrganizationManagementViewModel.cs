/*
 * Holds one agency's management data with lookup lists of counties, reports, users and work types,
 * plus permission flags. Also defines a small result model returned after saving an organization.
 */
using COPOSWeb.Repository.DTO;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.OrganizationManagement
{
    public class OrganizationManagementViewModel
    {
        public AgencyDTO Agency { get; set; }

        public List<AgencyDTO> DisposedAgencies { get; set; }

        public List<CountyDTO> Counties { get; set; }

        public List<ReportDTO> Reports { get; set; }

        public List<UserDTO> ProgramSpecialists { get; set; }

        /// <summary>
        /// The specialist and monitor details are ready-built strings kept beside the user lists,
        /// and nothing here derives them from the lists.
        /// </summary>
        public string SpecialistInfo { get; set; }

        public string BackupSpecialistInfo { get; set; }

        public List<UserDTO> WeatherizationMonitors { get; set; }

        public string WeatherizationMonitorInfo { get; set; }

        public string BackupWeatherizationMonitor1Info { get; set; }

        public string BackupWeatherizationMonitor2Info { get; set; }

        public List<WorkTypeDTO> WorkTypes { get; set; }

        public string LogoUrl { get; set; }

        public bool UserHasPermissions { get; set; }

        public bool LoggedInUserIsSystemAdmin { get; set; }
    }

    public class SaveOrganizationResultsViewModel
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// AgencyId goes with the save result so a caller can tell which agency the result refers
        /// to.
        /// </summary>
        public int AgencyId { get; set; }
    }
}

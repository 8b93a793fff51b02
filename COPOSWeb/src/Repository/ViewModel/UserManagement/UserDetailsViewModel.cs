/*
 * Drives a user details form. It carries the user being shown, the lookup lists for its selectors,
 * and a Visible/Enabled flag pair for each optional field, so a field can be hidden or shown
 * read-only independently. The two LoggedInUser flags describe the viewer, not the user being
 * edited. Work types travel in the separate UserDetailsWorkTypesViewModel.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel.UserManagement
{
    public class UserDetailsViewModel
    {
        public bool LoggedInUserIsSystemAdmin { get; set; }
        public bool LoggedInUserIsExecutiveDirector { get; set; }

        public UserDTO User { get; set; }

        public bool UserHasFullOsWriteAccess { get; set; }
        public bool UserHasFullReportWriteAccess { get; set; }
        public bool UserHasWorkPlanWriteAccess { get; set; }

        public List<UserTypeDTO> UserTypes { get; set; }
        public List<PartDTO> Parts { get; set; }
        public List<OsCategoryDTO> Categories { get; set; }
        public List<AgencyDTO> Agencies { get; set; }

        public bool AgencyFieldEnabled { get; set; }

        public bool UserTypeFieldEnabled { get; set; }
        public bool UserTypeFieldVisible { get; set; }

        public bool AdminEmailFieldVisible { get; set; }
        public bool AdminEmailFieldEnabled { get; set; }

        public bool ProgramSpecialistFieldVisible { get; set; }
        public bool ProgramSpecialistFieldEnabled { get; set; }

        public bool WeatherizationMonitorFieldVisible { get; set; }
        public bool WeatherizationMonitorFieldEnabled { get; set; }

        public bool WeatherizationAdminFieldVisible { get; set; }
        public bool WeatherizationAdminFieldEnabled { get; set; }

        public bool PromotedRolesFieldVisible { get; set; }
        public bool PromotedRolesFieldEnabled { get; set; }

        public List<OptInEmailDTO> OptInEmails { get; set; }

        public bool AllAlertAccessFieldVisible { get; set; }
        public bool AllAlertAccessFieldEnabled { get; set; }

        /// <summary>
        /// This flag applies to a whole section rather than to a single field, so it has no
        /// Visible/Enabled pair.
        /// </summary>
        public bool UserPermissionsApplicable { get; set; }

        /// <summary>
        /// This pair works like the field pairs: one flag says whether delegation controls apply,
        /// the other whether they can be changed.
        /// </summary>
        public bool DelegationsApplicable { get; set; }
        public bool DelegationsEnabled { get; set; }

        public bool SupervisorFieldVisible { get; set; }
        public bool SupervisorFieldEnabled { get; set; }
    }

    public class UserDetailsWorkTypesViewModel
    {
        public List<WorkTypeDTO> WorkTypes { get; set; }
    }
}

/*
 * A contract for initiative management. It provides list and detail view models, an autosave that
 * takes a full InitiativeDTO, a save keyed only by ids, and setters for the non-reportable and
 * disposed flags. It also has permission and readonly helpers that take a resolved User instead of
 * a login Guid.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.InitiativeManagement;
using System.Collections.Generic;

namespace COPOSWeb.Repository.Interface
{
    public interface IInitiativeManagementService
    {
        InitiativeManagementViewModel GetInitiativeManagementViewModel(int reportId, int? agencyId, Guid userLoginGuid);
        /// <summary>
        /// ignoreOverrideStatus is passed with the ids; InitiativesReadonly below takes the
        /// override state as separate flags.
        /// </summary>
        InitiativeDetailsViewModel GetInitiativeDetailsViewModel(int initiativeId, int reportId, bool ignoreOverrideStatus, Guid userLoginGuid);
        InitiativeDetailsViewModel AutoSaveInitiativeDetails(InitiativeDTO initiative, int reportId, Guid userLoginGuid);
        InitiativeDetailsViewModel SaveInitiativeDetails(int initiativeId, int reportId, Guid userLoginGuid);
        void SetInitiativeNonReportable(int initiativeId, int reportId, bool nonReportable, Guid userLoginGuid);
        void SetInitiativeDisposed(int initiativeId, int reportId, bool disposed, Guid userLoginGuid);
        /// <summary>
        /// Returns NoAccess, ReadAccess or WriteAccess for a report, based on a resolved User.
        /// </summary>
        UserPermissionLevel GetUserModule3PermissionLevel(int reportId, User user);
        /// <summary>
        /// Takes the override state as two bools, plus required agency and report ids.
        /// </summary>
        bool InitiativesReadonly(User loggedInUser, bool hasActiveOverride, bool hasPendingOverride, int agencyId, int reportId);
        /// <summary>
        /// Filters with a GetInitiativesDTO and returns DTOs rather than a view model.
        /// </summary>
        List<InitiativeDTO> GetInitiativeDTOs(GetInitiativesDTO getInitiatives, User loggedInUser);
    }
}

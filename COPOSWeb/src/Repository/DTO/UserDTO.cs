/*
 * Flattens a User entity into a transport shape for the web layer. The copying constructor maps
 * the scalar fields one for one. It turns the nullable Supervisor, weatherization and work plan
 * access flags into plain bools, reading null as false. It converts the user's permission
 * collections into their own DTOs and builds a comma-separated summary of extra roles for system
 * administrators. The parameterless constructor leaves every property at its default. FullName,
 * WorkPlanPermissions, WorkTypes, KeystoneIdUserGuid and ReportId are not set by the copying
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using COPOSWeb.Enums;

namespace COPOSWeb.Repository.DTO
{
    public class UserDTO
    {
        public UserDTO() { }
        /// <summary>
        /// The user argument must be non-null because it is dereferenced at once; the related
        /// UserType, UserPermissions, OsPermissions and UserOptInEmails are each null-checked
        /// before use.
        /// </summary>
        public UserDTO(User user)
        {
            UserId = user.UserId;
            AgencyId  = user.AgencyId;
            UserName = user.UserName;
            Fname = user.Fname;
            Lname = user.Lname;
            Ext = user.Ext;
            Email = user.Email;
            LastLogin = user.LastLogin;
            UserTypeId = user.UserTypeId;
            Active = user.Active;
            Phone = user.Phone;
            AdminEmail = user.AdminEmail;
            ResetPassword = user.ResetPassword;
            Disposed = user.Disposed;
            LastReactivateDate = user.LastReactivateDate;
            Browser = user.Browser;
            OrgEmails = user.OrgEmails;
            HasPromotedRoles = user.HasPromotedRoles;
            ProgramSpecialist = user.ProgramSpecialist;
            // GetValueOrDefault maps a null flag to false, so these bool properties cannot tell an
            // unset flag from a false one.
            WeatherizationMonitor = user.WeatherizationMonitor.GetValueOrDefault();
            WeatherizationAdmin = user.WeatherizationAdmin.GetValueOrDefault();
            AllAlertAccess = user.AllAlertAccess;
            WorkPlanReadAccess = user.WorkPlanReadAccess.GetValueOrDefault();
            WorkPlanWriteAccess = user.WorkPlanWriteAccess.GetValueOrDefault();
            WorkPlanSubmissionDelegation = user.WorkPlanSubmissionDelegation;
            DiscretionaryRequestSubmissionDelegation = user.DiscretionaryRequestSubmissionDelegation;
            OsApprovalDelegation = user.OsApprovalDelegation;
            ReportSubmissionDelegation = user.ReportSubmissionDelegation;
            Supervisor = user.Supervisor.GetValueOrDefault();

            // UserTypeName stays null when no user type is present.
            if(user.UserType != null)
            {
                UserTypeName = user.UserType.UserTypeName;
            }
            // Both permission lists start empty, so after this constructor they are non-null even
            // when the source collection is null.
            UserPermissions = new List<UserPermissionDTO>();

            if (user.UserPermissions != null)
            {
                UserPermissions = user.UserPermissions.Select(up => new UserPermissionDTO(up)).ToList();
            }
            OsPermissions = new List<OsPermissionDTO>();

            if (user.OsPermissions != null)
            {
                OsPermissions = user.OsPermissions.Select(op => new OsPermissionDTO(op)).ToList();
            }
            // Unlike the permission lists, OptInEmailIds stays null when the source collection is
            // null.
            if (user.UserOptInEmails != null)
            {
                OptInEmailIds = user.UserOptInEmails.Select(e => e.OptInEmailId).ToList();
            }

            AdditionalRoles = new List<string>();
            AdditionalRolesDisplay = "";
            // Extra roles are collected only for system administrators; every other user type gets
            // an empty list and an empty display string.
            if (user.IsUserType(COPOSWeb.Enums.UserTypeEnum.SystemAdministrator))
            {                
                if (user.ProgramSpecialist) AdditionalRoles.Add("Program Specialist");
                if (user.WeatherizationMonitor.GetValueOrDefault()) AdditionalRoles.Add("Weatherization Monitor");
                if (user.WeatherizationAdmin.GetValueOrDefault()) AdditionalRoles.Add("Weatherization Admin");
                if (user.Supervisor.GetValueOrDefault()) AdditionalRoles.Add("Supervisor");
                // The order of these checks fixes the order of the roles in the display string.
                if (user.HasPromotedRoles.GetValueOrDefault()) AdditionalRoles.Add("Promoted Roles");
            }
            // Each role is followed by ", ", and the trailing separator is trimmed afterwards, so
            // Program Specialist and Supervisor give "Program Specialist, Supervisor"; with no
            // roles the result is an empty string.
            foreach (var m in AdditionalRoles)
            {
                AdditionalRolesDisplay += m + ", ";
            }
            AdditionalRolesDisplay = AdditionalRolesDisplay.TrimEnd().TrimEnd(',');

        }
        public int UserId { get; set; }
        public int AgencyId { get; set; }
        public string? UserName { get; set; }
        public string? Fname { get; set; }
        public string? FullName { get; set; }
        public string? Lname { get; set; }
        public string? Ext { get; set; }
        public string? Email { get; set; }
        public DateTime? LastLogin { get; set; }
        public int? UserTypeId { get; set; }
        public bool? Active { get; set; }
        public string? Phone { get; set; }  
        public bool? AdminEmail { get; set; }
        public string? ResetPassword { get; set; }
        public bool? Disposed { get; set; }
        public DateTime? LastReactivateDate { get; set; }
        public string? Browser { get; set; }
        public bool? OrgEmails { get; set; }
        public bool? HasPromotedRoles { get; set; }
        public bool ProgramSpecialist { get; set; }
        public bool WeatherizationMonitor { get; set; }
        public bool WeatherizationAdmin { get; set; }
        public bool? AllAlertAccess { get; set; }
        public bool WorkPlanReadAccess { get; set; }
        public bool WorkPlanWriteAccess { get; set; }
        public bool? WorkPlanSubmissionDelegation { get; set; }
        public bool? DiscretionaryRequestSubmissionDelegation { get; set; }
        public bool? OsApprovalDelegation { get; set; }
        public bool? ReportSubmissionDelegation { get; set; }
        public bool Supervisor { get; set; }
        public List<UserPermissionDTO>? UserPermissions { get; set; }
        public List<OsPermissionDTO>? OsPermissions { get; set; }
        public WorkPlanPermissionsDTO? WorkPlanPermissions { get; set; }
        public List<WorkTypeDTO>? WorkTypes { get; set; }
        public List<int>? OptInEmailIds { get; set; }
        public string? UserTypeName { get; set; }
        public string? KeystoneIdUserGuid { get; set; }
        public List<string>? AdditionalRoles { get; set; }
        public string? AdditionalRolesDisplay { get; set; }
        public int ReportId { get; set; }
    }

}

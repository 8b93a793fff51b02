/*
 * Manages agency user accounts and the access requests that arrive from Keystone logins. It builds
 * the user list, user-detail and work-type view models, saves user edits with their permissions,
 * and approves or denies requests. Each public entry point resolves the logged-in user from a
 * login GUID, or receives that user, and checks the edited user with _CanManage. _CanManage lets
 * system administrators through and otherwise needs the same agency and a higher user type.
 * GetUsersMatchingKeystoneLogin pairs pending requests with existing agency users, and those
 * matches decide whether approval links an existing user or creates a new one. All reads and
 * writes share the one injected context: new users are saved before their child rows so the
 * generated UserId exists, and log rows are added before the final SaveChanges so they commit with
 * the change.
 */
using COPOSWeb.Enums;
using COPOSWeb.ExtensionMethods;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.Service.EmailService;
using COPOSWeb.Repository.ViewModel.UserManagement;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.UserManagementService
{
    /// <summary>
    /// Agency users and access requests. A system administrator manages every user; other
    /// administrators manage the users of their own agency whose type is below their own.
    /// </summary>
    public class UserManagementService : IUserManagementService, IDisposable
    {
        /// <summary>
        /// Shared by every method. Dispose disposes it, so the service can't be used after
        /// disposal.
        /// </summary>
        private readonly COPOSWebContext _context;
        /// <summary>
        /// Used only to send the approve and deny answers to the requester.
        /// </summary>
        private readonly IEmailService _emailService;

        public UserManagementService(COPOSWebContext context, IEmailService emailService)
        {
            _context = context;
            _emailService = emailService;
        }

        public void Dispose()
        {
            // Disposes the injected context, so nothing else should keep using that context after
            // this service is disposed.
            _context.Dispose();
        }

        public UserManagementViewModel GetUserManagementViewModel(int reportId, int? agencyId, string usersSortField, string usersSortDirection, string disposedUsersSortfield, string disposedUsersSortDirection, Guid userLoginGuid)
        {
            // The result is dereferenced on the next line, so the GUID must belong to a known
            // user.
            var loggedInUser = _GetUser(userLoginGuid);
            bool isSystemAdmin = loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator);
            // Only a system administrator can pick another agency, and a null agencyId falls back
            // to their own. Anyone else always gets their own agency. Example: a system
            // administrator of agency 3 passing 7 sees agency 7, and passing null sees agency 3.
            int usersAgencyId = isSystemAdmin ? agencyId ?? loggedInUser.AgencyId : loggedInUser.AgencyId;

            // Active and disposed users are loaded together and split below. ToList ends the
            // database query, so GetFullName and the UserDTO constructor run in memory.
            var users = _context.Users.Include(u => u.UserType).Where(u => u.AgencyId == usersAgencyId).ToList()
                .Select(u => new UserDTO(u) { FullName = u.GetFullName(), ReportId = reportId }).ToList();

            // A system administrator without a chosen agency sees the requests of every agency.
            var requests = _context.UserKeystoneLoginInformations.Include(k => k.Agency)
                .Where(k => k.UserId == null && k.AccessRequested == true)
                .Where(k => (isSystemAdmin && agencyId == null) || k.AgencyId == usersAgencyId)
                .OrderBy(k => k.RequestDate).ToList();
            // Gathers the agencies of all requests so the users for matching come from one query
            // rather than one per request.
            var requestAgencyIds = requests.Select(k => k.AgencyId).Distinct().ToList();
            // Disposed users are left out, so a request is never matched to a disposed account.
            var requestAgencyUsers = _context.Users.Include(u => u.UserType).Where(u => requestAgencyIds.Contains(u.AgencyId) && u.Disposed != true).ToList();
            // Each request is compared only with users of its own agency, and the list keeps
            // request-date order, oldest first.
            var pendingUsers = requests.Select(k => _GetPendingApproval(k, GetUsersMatchingKeystoneLogin(k, requestAgencyUsers.Where(u => u.AgencyId == k.AgencyId).ToList()))).ToList();

            // A request whose Denied is null or false counts as pending. Denied ones stay in
            // AllPendingUsers as well as DeniedUsers.
            return new UserManagementViewModel
            {
                Users = _Sort(users.Where(u => u.Disposed != true), usersSortField, usersSortDirection),
                DisposedUsers = _Sort(users.Where(u => u.Disposed == true), disposedUsersSortfield, disposedUsersSortDirection),
                AllPendingUsers = pendingUsers,
                PendingUsers = pendingUsers.Where(p => p.Denied != true).ToList(),
                DeniedUsers = pendingUsers.Where(p => p.Denied == true).ToList(),
                LoggedInUserIsSystemAdmin = isSystemAdmin
            };
        }

        /// <summary>
        /// userId 0 gives the form of a new user of the logged-in user's agency.
        /// </summary>
        public UserDetailsViewModel GetUserDetailsViewModel(int userId, int reportId, User loggedInUser)
        {
            // When no user has this id (as with 0), an unsaved plain user of the caller's agency
            // with an empty opt-in list is used instead.
            var user = _context.Users.Include(u => u.UserType).Include(u => u.UserPermissions).Include(u => u.OsPermissions).Include(u => u.UserOptInEmails)
                .SingleOrDefault(u => u.UserId == userId)
                ?? new User { AgencyId = loggedInUser.AgencyId, UserTypeId = (int)UserTypeEnum.User, UserOptInEmails = new List<UserOptInEmail>() };
            // Returns null rather than throwing when the caller may not manage this user, so
            // callers must check for null.
            if (!_CanManage(loggedInUser, user))
                return null;

            // A user with no type is treated as a plain user, as in _CanManage.
            var userType = (UserTypeEnum)user.UserTypeId.GetValueOrDefault((int)UserTypeEnum.User);
            // Value is read directly, so the logged-in user must have a type.
            var loggedInUserType = (UserTypeEnum)loggedInUser.UserTypeId.Value;
            bool isSystemAdmin = loggedInUserType == UserTypeEnum.SystemAdministrator;
            bool editedIsSystemAdmin = userType == UserTypeEnum.SystemAdministrator;
            // Holds only the parts of this report, in link order, and feeds both the full-write
            // check and the Parts list.
            var parts = _context.Parts.Where(p => p.ReportId == reportId).OrderBy(p => p.LinkOrder).ToList();
            var categories = _context.OsCategories.OrderBy(c => c.CategoryOrder).ToList();
            // For a new user (UserId 0) the filter is always false, so the GUID is null.
            // GetWorkTypesForUser then looks up request work types by a null GUID.
            string keystoneGuid = _context.UserKeystoneLoginInformations.Where(k => k.UserId == user.UserId && user.UserId != 0).Select(k => k.KeystoneIduserGuid).FirstOrDefault();

            // Work types are computed with the edited user's agency and type, so their Enabled
            // flags follow that user, not the caller.
            var userDto = new UserDTO(user)
            {
                FullName = user.GetFullName(),
                ReportId = reportId,
                KeystoneIdUserGuid = keystoneGuid,
                OptInEmailIds = user.UserOptInEmails.Select(e => e.OptInEmailId).ToList(),
                WorkTypes = GetWorkTypesForUser(user.UserId, user.AgencyId, user.UserTypeId, keystoneGuid),
                WorkPlanPermissions = new WorkPlanPermissionsDTO { UserId = user.UserId, WorkPlanReadAccess = user.WorkPlanReadAccess.IsTrue(), WorkPlanWriteAccess = user.WorkPlanWriteAccess.IsTrue() }
            };

            // Visibility of the system-administrator fields follows the edited user's type, while
            // enablement follows the caller's. For example, a system administrator editing another
            // system administrator sees and can change the admin e-mail, specialist and monitor
            // flags, but these are hidden for a plain user. A non-system administrator is offered
            // only types below their own plus the user's current type, so the current value still
            // appears in the list.
            return new UserDetailsViewModel
            {
                LoggedInUserIsSystemAdmin = isSystemAdmin,
                LoggedInUserIsExecutiveDirector = loggedInUserType == UserTypeEnum.ExecutiveDirector,
                User = userDto,
                UserHasFullOsWriteAccess = userType != UserTypeEnum.User || categories.All(c => user.OsPermissions.Any(p => p.CategoryId == c.CategoryId && p.WriteAccess)),
                UserHasFullReportWriteAccess = UserPermission.UserHasFullReportReadWritePermissions(userType, parts.Select(p => p.PartId).ToList(), user.UserPermissions.ToList()),
                UserHasWorkPlanWriteAccess = userType != UserTypeEnum.User || user.WorkPlanWriteAccess.IsTrue(),
                UserTypes = _context.UserTypes.OrderBy(t => t.Id).ToList()
                    .Where(t => isSystemAdmin || t.Id == user.UserTypeId || User.UserTypeIsHigher(loggedInUserType, (UserTypeEnum)t.Id))
                    .Select(t => new UserTypeDTO(t)).ToList(),
                Parts = parts.Select(p => new PartDTO(p)).ToList(),
                Categories = categories.Select(c => new OsCategoryDTO(c)).ToList(),
                Agencies = _context.Agencies.Where(a => a.Disposed != true && (isSystemAdmin || a.AgencyId == user.AgencyId)).OrderBy(a => a.AgencyName).ToList()
                    .Select(a => new AgencyDTO(a)).ToList(),
                AgencyFieldEnabled = isSystemAdmin,
                UserTypeFieldVisible = true,
                UserTypeFieldEnabled = user.UserId != loggedInUser.UserId,
                AdminEmailFieldVisible = editedIsSystemAdmin,
                AdminEmailFieldEnabled = isSystemAdmin,
                ProgramSpecialistFieldVisible = editedIsSystemAdmin,
                ProgramSpecialistFieldEnabled = isSystemAdmin,
                WeatherizationMonitorFieldVisible = editedIsSystemAdmin,
                WeatherizationMonitorFieldEnabled = isSystemAdmin,
                WeatherizationAdminFieldVisible = editedIsSystemAdmin,
                WeatherizationAdminFieldEnabled = isSystemAdmin,
                PromotedRolesFieldVisible = editedIsSystemAdmin,
                PromotedRolesFieldEnabled = loggedInUser.IsPromotedAdmin(),
                OptInEmails = _context.OptInEmails.OrderBy(e => e.Id).ToList().Select(e => new OptInEmailDTO(e, userDto.OptInEmailIds.Contains(e.Id))).ToList(),
                AllAlertAccessFieldVisible = editedIsSystemAdmin,
                AllAlertAccessFieldEnabled = isSystemAdmin,
                // Part and category permissions only limit plain users; administrators have all.
                UserPermissionsApplicable = userType == UserTypeEnum.User,
                // Executive directors delegate their submissions and approvals to local administrators.
                DelegationsApplicable = userType == UserTypeEnum.LocalAdministrator,
                DelegationsEnabled = isSystemAdmin || loggedInUserType == UserTypeEnum.ExecutiveDirector,
                SupervisorFieldVisible = editedIsSystemAdmin,
                SupervisorFieldEnabled = isSystemAdmin
            };
        }

        /// <summary>
        /// Refreshes the work-type list when the form's agency or type changes. It uses the same
        /// agency rule as GetUserManagementViewModel, so a non-system administrator always gets
        /// their own agency's work types whatever agencyId is sent.
        /// </summary>
        public UserDetailsWorkTypesViewModel GetUserDetailsWorkTypesViewModel(int userId, int? agencyId, int userTypeId, string keystoneGuid, User loggedInUser)
        {
            int userAgencyId = loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator) ? agencyId ?? loggedInUser.AgencyId : loggedInUser.AgencyId;
            return new UserDetailsWorkTypesViewModel { WorkTypes = GetWorkTypesForUser(userId, userAgencyId, userTypeId, keystoneGuid) };
        }

        /// <summary>
        /// Every work type, with whether the agency has it and whether the user has it (for an
        /// access request not yet approved: whether the request asks for it). A work type the
        /// agency lacks can only be given to a system administrator.
        /// </summary>
        public List<WorkTypeDTO> GetWorkTypesForUser(int? userId, int agencyId, int? userTypeId, string keystoneIdUserGuid)
        {
            // The agency's work types drive both the AgencyHasWorkType flag and the Enabled flag
            // below.
            var agencyWorkTypeIds = _context.AgencyWorkTypes.Where(a => a.AgencyId == agencyId).Select(a => a.WorkTypeId).ToList();
            // A null or zero userId means there is no saved user, so the work types the access
            // request asked for are read by Keystone GUID instead. Because null > 0 is false, a
            // null userId also takes this path.
            var userWorkTypeIds = userId > 0
                ? _context.UserWorkTypes.Where(u => u.UserId == userId).Select(u => u.WorkTypeId).ToList()
                : _context.UserKeystoneLoginInformationWorkTypes.Where(k => k.KeystoneIDUserGuid == keystoneIdUserGuid).Select(k => k.WorkTypeId).ToList();
            // Every work type is listed, ordered by Id. Example: for an agency with types 1 and 2
            // and a user who isn't a system administrator, type 3 is listed with Enabled false.
            // For a system administrator it would be enabled.
            return _context.WorkTypes.OrderBy(w => w.Id).ToList().Select(w => new WorkTypeDTO
            {
                WorkTypeId = w.Id,
                Name = w.Name,
                AgencyHasWorkType = agencyWorkTypeIds.Contains(w.Id),
                UserHasWorkType = userWorkTypeIds.Contains(w.Id),
                Enabled = agencyWorkTypeIds.Contains(w.Id) || userTypeId == (int)UserTypeEnum.SystemAdministrator
            }).ToList();
        }

        /// <summary>
        /// Adds (UserId 0) or changes a user with the permissions, work types and opt-in e-mails
        /// given; null when the logged-in user may not manage that user.
        /// </summary>
        public UserDetailsViewModel SaveUser(int reportId, UserDTO userDTO, Guid userLoginGuid)
        {
            var loggedInUser = _GetUser(userLoginGuid);
            bool isSystemAdmin = loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator);
            // The UserId != 0 term makes an id of 0 load nothing, so 0 always means a new user.
            var user = _context.Users.Include(u => u.UserPermissions).Include(u => u.OsPermissions).Include(u => u.UserOptInEmails).Include(u => u.UserWorkTypes)
                .SingleOrDefault(u => u.UserId == userDTO.UserId && userDTO.UserId != 0);
            bool isNew = user == null;
            // A new user starts active and not disposed, with empty opt-in and work-type lists for
            // the replacement steps below.
            user ??= new User { Active = true, Disposed = false, UserOptInEmails = new List<UserOptInEmail>(), UserWorkTypes = new List<UserWorkType>() };
            // Captured before the DTO is copied in, to detect a type change for the self-edit
            // check and the log entry. It is null for a new user.
            int? previousUserTypeId = user.UserTypeId;
            // An existing user is checked as stored, before its agency and type are overwritten,
            // so a caller can't claim another agency's user by sending their own agency id.
            if (!isNew && !_CanManage(loggedInUser, user))
                return null;

            // The new agency and type must be ones the logged-in user manages too; no one changes
            // their own type.
            user.AgencyId = isSystemAdmin ? userDTO.AgencyId : loggedInUser.AgencyId;
            // A missing type becomes plain user.
            user.UserTypeId = userDTO.UserTypeId ?? (int)UserTypeEnum.User;
            // Checks the new values again. For example, a caller whose type isn't higher than
            // SystemAdministrator can't save a user with that type. The second clause also stops
            // anyone, a system administrator included, from changing their own type.
            if (!_CanManage(loggedInUser, user) || (!isNew && user.UserId == loggedInUser.UserId && user.UserTypeId != previousUserTypeId))
                return null;

            // Profile, work-plan and delegation fields are copied as sent, nulls included, for any
            // caller who passed the checks.
            user.UserName = userDTO.UserName;
            user.Fname = userDTO.Fname;
            user.Lname = userDTO.Lname;
            user.Email = userDTO.Email;
            user.Phone = userDTO.Phone;
            user.Ext = userDTO.Ext;
            user.OrgEmails = userDTO.OrgEmails;
            user.WorkPlanReadAccess = userDTO.WorkPlanReadAccess;
            user.WorkPlanWriteAccess = userDTO.WorkPlanWriteAccess;
            user.WorkPlanSubmissionDelegation = userDTO.WorkPlanSubmissionDelegation;
            user.DiscretionaryRequestSubmissionDelegation = userDTO.DiscretionaryRequestSubmissionDelegation;
            user.OsApprovalDelegation = userDTO.OsApprovalDelegation;
            user.ReportSubmissionDelegation = userDTO.ReportSubmissionDelegation;
            // These flags keep their stored values unless a system administrator saves, matching
            // the enabled fields of the details form.
            if (isSystemAdmin)
            {
                user.AdminEmail = userDTO.AdminEmail;
                user.ProgramSpecialist = userDTO.ProgramSpecialist;
                user.WeatherizationMonitor = userDTO.WeatherizationMonitor;
                user.WeatherizationAdmin = userDTO.WeatherizationAdmin;
                user.AllAlertAccess = userDTO.AllAlertAccess;
                user.Supervisor = userDTO.Supervisor;
            }
            // Only a promoted administrator can change promoted roles. Other callers leave the
            // stored value.
            if (loggedInUser.IsPromotedAdmin())
                user.HasPromotedRoles = userDTO.HasPromotedRoles;
            // A new user is saved first so the database assigns the UserId that the child rows and
            // the log entry below need.
            if (isNew)
            {
                _context.Users.Add(user);
                _context.SaveChanges();
            }

            // Part permissions are replaced for the parts sent (those of one report); category
            // permissions, work types and opt-in e-mails are replaced as a whole when sent.
            foreach (var permission in userDTO.UserPermissions ?? new List<UserPermissionDTO>())
            {
                // The existing row for that part is removed before the new one is added, so a part
                // keeps a single row. Parts that aren't sent keep their permissions.
                _context.UserPermissions.RemoveRange(user.UserPermissions.Where(p => p.PartId == permission.PartId));
                _context.UserPermissions.Add(new UserPermission { UserId = user.UserId, PartId = permission.PartId, ReadAccess = permission.ReadAccess, WriteAccess = permission.WriteAccess, NoAccess = permission.NoAccess });
            }
            // A null list leaves category permissions unchanged, while an empty list removes them
            // all.
            if (userDTO.OsPermissions != null)
            {
                _context.OsPermissions.RemoveRange(user.OsPermissions);
                _context.OsPermissions.AddRange(userDTO.OsPermissions.Select(p => new OsPermission { UserId = user.UserId, CategoryId = p.CategoryId, ReadAccess = p.ReadAccess, WriteAccess = p.WriteAccess }));
            }
            // Only ticked work types become rows, so an empty or fully unticked list clears the
            // user's work types.
            if (userDTO.WorkTypes != null)
            {
                _context.UserWorkTypes.RemoveRange(user.UserWorkTypes);
                _context.UserWorkTypes.AddRange(userDTO.WorkTypes.Where(w => w.UserHasWorkType).Select(w => new UserWorkType { UserId = user.UserId, WorkTypeId = w.WorkTypeId }));
            }
            if (userDTO.OptInEmailIds != null)
            {
                _context.UserOptInEmails.RemoveRange(user.UserOptInEmails);
                // Distinct keeps a repeated id from adding two rows for the same e-mail.
                _context.UserOptInEmails.AddRange(userDTO.OptInEmailIds.Distinct().Select(id => new UserOptInEmail { UserId = user.UserId, OptInEmailId = id }));
            }

            // A new user gets only a creation entry, even if its type isn't plain. These rows
            // commit with the SaveChanges below.
            if (isNew)
                _LogTransaction(user, TransactionType.UserCreated, loggedInUser);
            else if (previousUserTypeId != user.UserTypeId)
                _LogTransaction(user, TransactionType.UserTypeChanged, loggedInUser);
            _context.SaveChanges();

            // Rebuilds the view from the database, so the caller sees the stored state, with part
            // permissions for this report.
            return GetUserDetailsViewModel(user.UserId, reportId, loggedInUser);
        }

        public void DisposeUser(int userId, Guid userLoginGuid)
        {
            // A soft delete: the row stays and only Disposed changes. _SetDisposed does the
            // checks.
            _SetDisposed(userId, true, userLoginGuid);
        }

        public void RestoreUser(int userId, Guid userLoginGuid)
        {
            // Clears Disposed and stamps LastReactivateDate through _SetDisposed.
            _SetDisposed(userId, false, userLoginGuid);
        }

        /// <summary>
        /// Gives the requester access: the one agency user the request matches is linked to the
        /// Keystone login, otherwise a new user is made from the request with the work types asked
        /// for. The requester is told by e-mail. Returns the user's details for setting permissions.
        /// </summary>
        public UserDetailsViewModel ApproveUser(string keystoneIduserGuid, int reportId, Guid userLoginGuid)
        {
            var loggedInUser = _GetUser(userLoginGuid);
            // Null when there is no open request for the GUID or the caller may not manage a plain
            // user of its agency. Nothing is changed then.
            var request = _GetRequest(keystoneIduserGuid, loggedInUser);
            if (request == null)
                return null;

            // Users are loaded without UserType, since only identity fields are compared here.
            var agencyUsers = _context.Users.Where(u => u.AgencyId == request.AgencyId && u.Disposed != true).ToList();
            var matchedUsers = GetUsersMatchingKeystoneLogin(request, agencyUsers);
            // Only a unique match is linked. With two or more matches, for example one user by
            // name and another by e-mail, a new user is created instead.
            var user = matchedUsers.Count == 1 ? matchedUsers[0] : null;
            if (user == null)
            {
                // request.AgencyId has a value here because _GetRequest only returns requests that
                // have an agency.
                user = new User
                {
                    AgencyId = request.AgencyId.Value,
                    UserName = request.Username,
                    Fname = request.FirstName,
                    Lname = request.LastName,
                    Email = request.Email,
                    Phone = request.Phone,
                    Ext = request.Extension,
                    UserTypeId = (int)UserTypeEnum.User,
                    Active = true,
                    Disposed = false
                };
                _context.Users.Add(user);
                // Saved before the work-type rows so user.UserId is set.
                _context.SaveChanges();
                // Copies the work types the request asked for. ToList loads the request rows
                // before they are mapped to new entities.
                _context.UserWorkTypes.AddRange(_context.UserKeystoneLoginInformationWorkTypes.Where(w => w.KeystoneIDUserGuid == keystoneIduserGuid).ToList()
                    .Select(w => new UserWorkType { UserId = user.UserId, WorkTypeId = w.WorkTypeId }));
                _LogTransaction(user, TransactionType.UserCreated, loggedInUser);
            }
            // Setting UserId closes the request, since the pending list and _GetRequest look only
            // at rows with a null UserId.
            request.UserId = user.UserId;
            request.Denied = false;
            _context.SaveChanges();

            // Sent only after the save, so the requester is told once the link is stored. A
            // request without an address gets no e-mail.
            _SendRequestAnswer(request, "Your request for access to COPOS has been approved. You can now log in with your Keystone login (" + request.Username + ").");
            return GetUserDetailsViewModel(user.UserId, reportId, loggedInUser);
        }

        public void DenyUser(string keystoneIduserGuid, Guid userLoginGuid)
        {
            // Denial leaves UserId null, so the request stays open: it is listed under DeniedUsers
            // and can still be approved later.
            var request = _GetRequest(keystoneIduserGuid, _GetUser(userLoginGuid));
            if (request == null)
                return;
            request.Denied = true;
            _context.SaveChanges();
            _SendRequestAnswer(request, "Your request for access to COPOS has been denied. Please contact your agency's local administrator with any questions.");
        }

        /// <summary>
        /// The agency users who are the person of the Keystone login: same user name or e-mail
        /// address, or same first and last name (all ignoring case).
        /// </summary>
        public List<User> GetUsersMatchingKeystoneLogin(UserKeystoneLoginInformation keystoneLoginInformation, List<User> agencyUsers)
        {
            // A blank value on the user side never matches, so users with empty e-mails aren't
            // paired by e-mail. Example: a user with the same first and last name as the request
            // but a different e-mail still matches, while a first name alone doesn't.
            return agencyUsers.Where(u => _Same(u.UserName, keystoneLoginInformation.Username) || _Same(u.Email, keystoneLoginInformation.Email)
                || (_Same(u.Fname, keystoneLoginInformation.FirstName) && _Same(u.Lname, keystoneLoginInformation.LastName))).ToList();
        }

        /// <summary>
        /// The system administrators who get the administrators' e-mails; empty unless the
        /// logged-in user is a system administrator.
        /// </summary>
        public List<UserDTO> GetAdminEmailUsers(Guid userLoginGuid)
        {
            // Combining ?. with != true also returns an empty list when no user has this GUID.
            if (_GetUser(userLoginGuid)?.IsUserType(UserTypeEnum.SystemAdministrator) != true)
                return new List<UserDTO>();
            // The user ids listed by the VWAdminEmailRecipients view decide who is returned.
            var userIds = _context.VWAdminEmailRecipients.Select(r => r.UserId).ToList();
            var workTypes = _context.WorkTypes.OrderBy(w => w.Id).ToList();
            // Each work type is marked as offered and enabled, since this list isn't tied to an
            // agency.
            return _context.Users.Include(u => u.UserType).Include(u => u.UserWorkTypes).Where(u => userIds.Contains(u.UserId))
                .OrderBy(u => u.Lname).ThenBy(u => u.Fname).ToList()
                .Select(u => new UserDTO(u)
                {
                    FullName = u.GetFullName(),
                    WorkTypes = workTypes.Select(w => new WorkTypeDTO { WorkTypeId = w.Id, Name = w.Name, UserHasWorkType = u.HasWorkType(w.Id), AgencyHasWorkType = true, Enabled = true }).ToList()
                }).ToList();
        }

        /// <summary>
        /// E-mail addresses of the active promoted administrators who opted in to this e-mail.
        /// </summary>
        public List<string> GetEmailsForOptInPromotedAdmins(OptInEmailEnum optInEmailType)
        {
            // Runs as one database query. A promoted administrator here is a system administrator
            // with HasPromotedRoles, and Distinct collapses users who share an address.
            return _context.Users
                .Where(u => u.UserTypeId == (int)UserTypeEnum.SystemAdministrator && u.HasPromotedRoles == true && u.Disposed != true && u.Active == true)
                .Where(u => u.UserOptInEmails.Any(e => e.OptInEmailId == (int)optInEmailType))
                .Where(u => u.Email != null && u.Email != "")
                .Select(u => u.Email).Distinct().ToList();
        }

        private User _GetUser(Guid userLoginGuid)
        {
            // Only GetAdminEmailUsers and _GetRequest handle a null result from this lookup.
            return new User(_context).GetUserFromLoginGuid(userLoginGuid);
        }

        private static bool _CanManage(User loggedInUser, User user)
        {
            if (loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator))
                return true;
            // Both tests must pass, so an administrator of agency 4 can't manage any user of
            // agency 5, whatever the types. A user with no type counts as plain.
            return user.AgencyId == loggedInUser.AgencyId && loggedInUser.HasHigherPermissionsThan((UserTypeEnum)user.UserTypeId.GetValueOrDefault((int)UserTypeEnum.User));
        }

        private static bool _Same(string a, string b)
        {
            // A null or blank first value never matches, even another blank, and a null second
            // value is compared as empty. Surrounding spaces and case are ignored: "ABC " equals
            // "abc".
            return !string.IsNullOrWhiteSpace(a) && string.Equals(a.Trim(), (b ?? "").Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private static List<UserDTO> _Sort(IEnumerable<UserDTO> users, string sortField, string sortDirection)
        {
            // Most keys are lowercased so the order ignores case, except user type and phone. A
            // null last login sorts as DateTime.MinValue, first when ascending. An unknown or null
            // field sorts by "last, first".
            Func<UserDTO, object> key = (sortField ?? "").ToLowerInvariant() switch
            {
                "username" => u => (u.UserName ?? "").ToLowerInvariant(),
                "fname" or "firstname" => u => (u.Fname ?? "").ToLowerInvariant(),
                "fullname" => u => (u.FullName ?? "").ToLowerInvariant(),
                "email" => u => (u.Email ?? "").ToLowerInvariant(),
                "usertypename" or "usertype" => u => u.UserTypeName ?? "",
                "lastlogin" => u => u.LastLogin ?? DateTime.MinValue,
                "phone" => u => u.Phone ?? "",
                _ => u => (u.Lname ?? "").ToLowerInvariant() + ", " + (u.Fname ?? "").ToLowerInvariant()
            };
            // Anything but "desc", in any case, sorts ascending. OrderBy is stable, so equal keys
            // keep their load order.
            var sorted = string.Equals(sortDirection, "desc", StringComparison.OrdinalIgnoreCase) ? users.OrderByDescending(key) : users.OrderBy(key);
            return sorted.ToList();
        }

        private UserPendingApprovalViewModel _GetPendingApproval(UserKeystoneLoginInformation request, List<User> matchedUsers)
        {
            // Differences are shown against the first match only, even when MultipleUsersMatched
            // is set.
            var matched = matchedUsers.FirstOrDefault();
            var differences = new List<string>();
            if (matched != null)
            {
                // Lists the matched user's stored values that differ from the request. Because
                // _Same fails on a blank stored value, a user with no phone always shows a Phone
                // difference.
                if (!_Same(matched.UserName, request.Username)) differences.Add("User name: " + matched.UserName);
                if (!_Same(matched.Fname, request.FirstName)) differences.Add("First name: " + matched.Fname);
                if (!_Same(matched.Lname, request.LastName)) differences.Add("Last name: " + matched.Lname);
                if (!_Same(matched.Email, request.Email)) differences.Add("E-mail: " + matched.Email);
                if (!_Same(matched.Phone, request.Phone)) differences.Add("Phone: " + matched.Phone);
            }
            // AgencyId becomes 0 when the request has no agency.
            return new UserPendingApprovalViewModel
            {
                FirstName = request.FirstName,
                LastName = request.LastName,
                Phone = request.Phone,
                AgencyName = request.Agency?.AgencyName,
                AgencyShortName = request.Agency?.ShortText,
                AgencyId = request.AgencyId.GetValueOrDefault(),
                Email = request.Email,
                AccessRequested = request.AccessRequested,
                Denied = request.Denied,
                KeystoneIduserGuid = request.KeystoneIduserGuid,
                RequestDate = request.RequestDate,
                HasMatchedUser = matched != null,
                MatchedUserUserName = matched?.UserName,
                MatchedUserUserType = matched?.UserType?.UserTypeName,
                NonMatchingDataTooltip = differences.Count == 0 ? "" : "The existing user differs: " + string.Join("; ", differences),
                MultipleUsersMatched = matchedUsers.Count > 1
            };
        }

        /// <summary>
        /// The open access request of the Keystone login, if the logged-in user may answer it.
        /// </summary>
        private UserKeystoneLoginInformation _GetRequest(string keystoneIduserGuid, User loggedInUser)
        {
            // Expects at most one open row per GUID, and requests with no agency are ignored.
            var request = _context.UserKeystoneLoginInformations.SingleOrDefault(k => k.KeystoneIduserGuid == keystoneIduserGuid && k.UserId == null && k.AgencyId != null);
            if (request == null || loggedInUser == null)
                return null;
            // Authorizes as if managing a plain user of the request's agency. System
            // administrators pass for any agency, and others need that agency and a type above
            // plain user.
            return _CanManage(loggedInUser, new User { AgencyId = request.AgencyId.Value, UserTypeId = (int)UserTypeEnum.User }) ? request : null;
        }

        private void _SendRequestAnswer(UserKeystoneLoginInformation request, string body)
        {
            // No address means no e-mail and no error. The decision was already saved before this
            // is called.
            if (string.IsNullOrWhiteSpace(request.Email))
                return;
            // ToName is trimmed so a missing first or last name leaves no stray space.
            _emailService.SendEmail(new EmailParams
            {
                Recipients = new List<string> { request.Email },
                Subject = "COPOS Access Request",
                ToName = (request.FirstName + " " + request.LastName).Trim(),
                Body = body,
                Signature = true
            });
        }

        private void _SetDisposed(int userId, bool disposed, Guid userLoginGuid)
        {
            var loggedInUser = _GetUser(userLoginGuid);
            var user = _context.Users.SingleOrDefault(u => u.UserId == userId);
            // Does nothing for an unknown user, for the caller's own account, or for a user the
            // caller can't manage.
            if (user == null || user.UserId == loggedInUser.UserId || !_CanManage(loggedInUser, user))
                return;
            user.Disposed = disposed;
            // Only a restore stamps LastReactivateDate, so disposing keeps the previous value.
            if (!disposed)
                user.LastReactivateDate = DateTime.Now;
            // Logged before the save so the flag and the log row commit together.
            _LogTransaction(user, disposed ? TransactionType.Deleted : TransactionType.Restored, loggedInUser);
            _context.SaveChanges();
        }

        private void _LogTransaction(User user, TransactionType transactionType, User performedBy)
        {
            // Only adds the row, and the calling method's SaveChanges writes it. The time is the
            // server's local time from DateTime.Now.
            _context.TransactionLogs.Add(new TransactionLog { UserId = user.UserId, AgencyId = user.AgencyId, TransactionMsgId = (int)transactionType, PerformedById = performedBy.UserId, DateTime = DateTime.Now });
        }
    }
}

/*
 * Manages an agency's key staff for one work type: listing active and disposed members, loading
 * one for editing, saving new or changed ones, and disposing or restoring them. Each public method
 * resolves the user, checks access through the private helpers, changes KeyStaff rows on the
 * shared context, saves, and then has _Log add and save a transaction log entry. A member counts
 * as active unless Disposed is 1. Adds and restores are refused once the agency already has the
 * maximum of active members for that work type. Disposing the service disposes the context it was
 * given.
 */
using COPOSWeb.Enums;
using COPOSWeb.ExtensionMethods;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.KeyStaffManagement;

namespace COPOSWeb.Repository.Service.KeyStaffManagementService
{
    public class KeyStaffManagementService : IKeyStaffManagementService, IDisposable
    {
        /// <summary>
        /// The page offers "New" and "Restore" only while the agency has fewer active key staff.
        /// </summary>
        private const int _maxKeyStaffPerAgency = 10;

        private readonly COPOSWebContext _context;

        public KeyStaffManagementService(COPOSWebContext context)
        {
            _context = context;
        }

        public void Dispose()
        {
            _context.Dispose();
        }

        private User _GetLoggedInUser(Guid userLoginGuid)
        {
            var loggedInUser = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            // Throws rather than returning null, so callers can use the user without further
            // checks.
            if (loggedInUser == null) throw new Exception("User Not Found");
            return loggedInUser;
        }

        private bool _UserHasPermissions(User user)
        {
            // This one check also gates viewing the list, not only changes.
            return !user.IsUserType(UserTypeEnum.AggregateReadonly);
        }

        private int _GetAgencyId(int? agencyId, User user)
        {
            // Null or 0 means no agency was chosen, so the user's own is used. Otherwise only a
            // system administrator may pick another agency: a user of agency 5 asking for 7
            // throws, and asking for 5 gets 5.
            if (agencyId == null || agencyId == 0) return user.AgencyId;
            if (!user.IsUserType(UserTypeEnum.SystemAdministrator) && agencyId != user.AgencyId) throw new Exception("Invalid Permissions");
            return agencyId.Value;
        }

        private KeyStaff _GetKeyStaff(int keyStaffId, User user)
        {
            // The lookup is by EmployeeId, and Single throws when no member has that id, so an
            // unknown id fails before any permission check.
            var keyStaff = _context.KeyStaffs.Single(k => k.EmployeeId == keyStaffId);
            if (!_UserHasPermissions(user) || (!user.IsUserType(UserTypeEnum.SystemAdministrator) && keyStaff.AgencyId != user.AgencyId))
                throw new Exception("Invalid Permissions");
            return keyStaff;
        }

        private int _ActiveKeyStaffCount(int? agencyId, int workTypeId)
        {
            // Null Disposed counts as active, as does any value other than 1. The count is per
            // agency and work type, so the limit applies to each work type separately.
            return _context.KeyStaffs.Count(k => k.AgencyId == agencyId && k.WorkTypeId == workTypeId && (k.Disposed == null || k.Disposed != 1));
        }

        private void _Log(TransactionType transactionType, KeyStaff keyStaff, User user)
        {
            _context.TransactionLogs.Add(new TransactionLog
            {
                AgencyId = keyStaff.AgencyId,
                TransactionMsgId = (int)transactionType,
                PerformedById = user.UserId,
                DateTime = DateTime.Now,
                Notes = keyStaff.Fname + " " + keyStaff.Lname,
                WorkTypeId = keyStaff.WorkTypeId
            });
            _context.SaveChanges();
        }

        public KeyStaffManagementViewModel GetKeyStaffManagementViewModel(int? agencyId, int workTypeId, User user)
        {
            // Read-only users get a model with only the flag set; no agency is resolved and no
            // staff are loaded.
            if (!_UserHasPermissions(user)) return new KeyStaffManagementViewModel { UserHasPermissions = false };
            var selectedAgencyId = _GetAgencyId(agencyId, user);

            // Active and disposed members are loaded in one query sorted by last and then first
            // name, then split in memory, so both lists keep that order.
            var keyStaff = _context.KeyStaffs
                .Where(k => k.AgencyId == selectedAgencyId && k.WorkTypeId == workTypeId)
                .OrderBy(k => k.Lname).ThenBy(k => k.Fname)
                .ToList()
                .Select(k => new KeyStaffDTO(k))
                .ToList();

            return new KeyStaffManagementViewModel
            {
                KeyStaff = keyStaff.Where(k => !k.Disposed).ToList(),
                DisposedKeyStaff = keyStaff.Where(k => k.Disposed).ToList(),
                MaxKeyStaffPerAgency = _maxKeyStaffPerAgency,
                UserHasPermissions = true
            };
        }

        public KeyStaffDetailsViewModel GetKeyStaffDetailsViewModel(int keyStaffId, int? agencyId, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            // An id of 0 asks for a blank form: a DTO with only the resolved agency set, and no
            // staff row read.
            if (keyStaffId == 0)
            {
                return new KeyStaffDetailsViewModel { KeyStaff = new KeyStaffDTO { AgencyId = _GetAgencyId(agencyId, user) } };
            }
            return new KeyStaffDetailsViewModel { KeyStaff = new KeyStaffDTO(_GetKeyStaff(keyStaffId, user)) };
        }

        public void SaveKeyStaff(KeyStaffDTO keyStaffDTO, User user)
        {
            KeyStaff keyStaff;
            var transactionType = TransactionType.KeyStaffDataChanged;
            // A KeyStaffId of 0 marks a new member. Its agency and work type come from the DTO and
            // are fixed at creation, while an existing member keeps its own.
            if (keyStaffDTO.KeyStaffId == 0)
            {
                if (!_UserHasPermissions(user)) throw new Exception("Invalid Permissions");
                var agencyId = _GetAgencyId(keyStaffDTO.AgencyId, user);
                // With 9 active members for this agency and work type, the add goes through and
                // makes 10. With 10, it throws before anything is added.
                if (_ActiveKeyStaffCount(agencyId, keyStaffDTO.WorkTypeId) >= _maxKeyStaffPerAgency) throw new Exception("Max Key Staff Members reached");
                keyStaff = new KeyStaff { AgencyId = agencyId, WorkTypeId = keyStaffDTO.WorkTypeId, Disposed = 0 };
                _context.KeyStaffs.Add(keyStaff);
                transactionType = TransactionType.KeyStaffAdded;
            }
            else
            {
                keyStaff = _GetKeyStaff(keyStaffDTO.KeyStaffId, user);
            }

            keyStaff.Fname = keyStaffDTO.Fname;
            keyStaff.Lname = keyStaffDTO.Lname;
            keyStaff.JobTitle = keyStaffDTO.JobTitle;
            keyStaff.Csbgrole = keyStaffDTO.CsbgRole;
            keyStaff.Phone = keyStaffDTO.Phone;
            keyStaff.Email = keyStaffDTO.Email;
            keyStaff.Extension = keyStaffDTO.Extension;
            // The member is saved before _Log adds and saves its entry separately, so a failure
            // while logging leaves the member change in place.
            _context.SaveChanges();

            _Log(transactionType, keyStaff, user);
        }

        public void DisposeKeyStaff(int keyStaffId, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            var keyStaff = _GetKeyStaff(keyStaffId, user);
            // There is no check that the member is still active, so disposing an already disposed
            // member sets 1 again and logs another removal.
            keyStaff.Disposed = 1;
            _context.SaveChanges();
            _Log(TransactionType.KeyStaffRemoved, keyStaff, user);
        }

        public void RestoreKeyStaff(int keyStaffId, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            var keyStaff = _GetKeyStaff(keyStaffId, user);
            if (!keyStaff.Disposed.IsOne()) throw new Exception("Not disposed");
            // The member is still disposed, so it is not in the count. With 10 other active
            // members, the restore is refused.
            if (_ActiveKeyStaffCount(keyStaff.AgencyId, keyStaff.WorkTypeId) >= _maxKeyStaffPerAgency) throw new Exception("Max Key Staff Members reached, cannot restore");
            keyStaff.Disposed = 0;
            _context.SaveChanges();
            _Log(TransactionType.KeyStaffRestored, keyStaff, user);
        }
    }
}

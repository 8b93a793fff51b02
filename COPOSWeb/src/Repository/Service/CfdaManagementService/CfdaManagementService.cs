/*
 * Lets system administrators list, add, edit, and activate or deactivate CFDA numbers. The list
 * throws for other users, while the three writes return a message instead, either a refusal or a
 * confirmation, for the caller to show. Adding and editing share _Validate, which parses the
 * number and refuses a blank name or a number another entry already holds.
 */
using System.Globalization;
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.CfdaManagement;

namespace COPOSWeb.Repository.Service.CfdaManagementService
{
    /// <summary>
    /// The CFDA numbers (federal assistance listings) that system administrators keep: a number
    /// such as 93.569 and its name, each number once.
    /// </summary>
    public class CfdaManagementService : ICfdaManagementService
    {
        private readonly COPOSWebContext _context;

        public CfdaManagementService(COPOSWebContext context)
        {
            _context = context;
        }

        /// <summary>
        /// False for an unknown login guid as well as for other user types.
        /// </summary>
        private bool _IsSystemAdministrator(Guid userLoginGuid) =>
            new User(_context).GetUserFromLoginGuid(userLoginGuid)?.IsUserType(UserTypeEnum.SystemAdministrator) == true;

        public CfdaManagementViewModel GetCfdaManagementViewModel(Guid userLoginGuid)
        {
            if (!_IsSystemAdministrator(userLoginGuid)) throw new Exception("Invalid Permissions");
            // Sorted by number; ToList first so the invariant formatting runs in memory.
            return new CfdaManagementViewModel
            {
                Cfdas = _context.CfdaNumbers.OrderBy(c => c.Cfdanumber1).ToList()
                    .Select(c => new CfdaViewModel { Id = c.Id, CfdaNumber = c.Cfdanumber1.ToString(CultureInfo.InvariantCulture), CfdaName = c.Cfdaname, Inactive = c.Inactive == true }).ToList()
            };
        }

        /// <summary>
        /// The refusal to show, or null when the number and name may be saved for the entry.
        /// </summary>
        private string? _Validate(UpdateCfdaDTO updateCfda, int cfdaId, out decimal number)
        {
            // An out parameter must be set on every path, including the early refusals.
            number = 0;
            if (string.IsNullOrWhiteSpace(updateCfda.CfdaName)) return "Enter the CFDA name.";
            // After trimming, only digits and a decimal point are accepted, read with the
            // invariant culture: "93.569" passes, "93,569" and "-93.5" are refused.
            if (!decimal.TryParse(updateCfda.CfdaNumber?.Trim(), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number))
                return "The CFDA number must be a number such as 93.569.";
            // Copied to a local because an out parameter can't be used inside the lambda.
            decimal value = number;
            // The entry being edited is excluded, so saving it with its own number passes; inserts
            // pass 0.
            if (_context.CfdaNumbers.Any(c => c.Cfdanumber1 == value && c.Id != cfdaId)) return "CFDA number " + updateCfda.CfdaNumber.Trim() + " already exists.";
            return null;
        }

        public string InsertCfdaNumber(UpdateCfdaDTO updateCfda, Guid userLoginGuid)
        {
            if (!_IsSystemAdministrator(userLoginGuid)) return "Only a system administrator may change the CFDA numbers.";
            string? refusal = _Validate(updateCfda, 0, out decimal number);
            if (refusal != null) return refusal;
            _context.CfdaNumbers.Add(new CfdaNumber { Cfdanumber1 = number, Cfdaname = updateCfda.CfdaName.Trim(), Inactive = false });
            _context.SaveChanges();
            // The message echoes the trimmed text as typed, not the parsed number.
            return "CFDA number " + updateCfda.CfdaNumber.Trim() + " added.";
        }

        public string UpdateCfdaNumber(UpdateCfdaDTO updateCfda, Guid userLoginGuid)
        {
            if (!_IsSystemAdministrator(userLoginGuid)) return "Only a system administrator may change the CFDA numbers.";
            var cfda = _context.CfdaNumbers.SingleOrDefault(c => c.Id == updateCfda.CfdaId);
            if (cfda == null) return "The CFDA number was not found.";
            string? refusal = _Validate(updateCfda, cfda.Id, out decimal number);
            if (refusal != null) return refusal;
            cfda.Cfdanumber1 = number;
            cfda.Cfdaname = updateCfda.CfdaName.Trim();
            _context.SaveChanges();
            return "CFDA number " + updateCfda.CfdaNumber.Trim() + " updated.";
        }

        public string SetCfdaInactiveStatus(int cfdaId, bool inactive, Guid userLoginGuid)
        {
            if (!_IsSystemAdministrator(userLoginGuid)) return "Only a system administrator may change the CFDA numbers.";
            var cfda = _context.CfdaNumbers.SingleOrDefault(c => c.Id == cfdaId);
            if (cfda == null) return "The CFDA number was not found.";
            cfda.Inactive = inactive;
            _context.SaveChanges();
            // This message shows the stored number with invariant formatting.
            return "CFDA number " + cfda.Cfdanumber1.ToString(CultureInfo.InvariantCulture) + (inactive ? " set inactive." : " set active.");
        }
    }
}

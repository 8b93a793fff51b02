/*
 * Serves the transaction log screen: the filter choices, and the filtered, sorted and paged log
 * rows. Both calls first resolve the caller through _GetLoggedInAdministrator, which admits only
 * system and local administrators. They then narrow a local administrator's view to their own
 * agency. GetTransactions builds one query step by step, adding a filter only for each criterion
 * supplied. It projects the requested page into DTOs in that same query.
 */
using System.Linq.Expressions;
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.TransactionLog;

namespace COPOSWeb.Repository.Service.TransactionLogService
{
    /// <summary>
    /// System administrators read every agency's log; a local administrator reads only the log of
    /// their own agency.
    /// </summary>
    public class TransactionLogService : ITransactionLogService
    {
        private readonly COPOSWebContext _context;

        public TransactionLogService(COPOSWebContext context)
        {
            _context = context;
        }

        public TransactionLogViewModel GetTransactionLogViewModel(Guid userLoginGuid)
        {
            User loggedInUser = _GetLoggedInAdministrator(userLoginGuid);
            // The flag is captured into the queries below. For a system administrator the agency
            // and user conditions are always true, so every row is returned.
            bool isSystemAdministrator = loggedInUser.UserTypeId == (int)UserTypeEnum.SystemAdministrator;

            return new TransactionLogViewModel
            {
                LoggedInUserIsSystemAdministrator = isSystemAdministrator,
                Agencies = _context.Agencies
                    .Where(a => isSystemAdministrator || a.AgencyId == loggedInUser.AgencyId)
                    .OrderBy(a => a.AgencyName)
                    .Select(a => new AgencyDTO { AgencyId = a.AgencyId, AgencyName = a.AgencyName, Disposed = a.Disposed })
                    .ToList(),
                Users = _context.Users
                    .Where(u => isSystemAdministrator || u.AgencyId == loggedInUser.AgencyId)
                    .OrderBy(u => u.Lname).ThenBy(u => u.Fname)
                    .Select(u => new UserDTO { UserId = u.UserId, AgencyId = u.AgencyId, UserName = u.UserName, Fname = u.Fname, Lname = u.Lname, FullName = u.Fname + " " + u.Lname, Disposed = u.Disposed })
                    .ToList(),
                WorkTypes = _context.WorkTypes
                    .OrderBy(w => w.Id)
                    .Select(w => new WorkTypeDTO { WorkTypeId = w.Id, Name = w.Name })
                    .ToList()
            };
        }

        /// <summary>
        /// AgencyId 0 means every agency (system administrators only). The user filter matches the
        /// user a transaction concerns or the one who performed it; the end date includes its whole
        /// day. Page visits are left out unless asked for. Sorted by SortColumn (a TransactionDTO
        /// property name; the date by default), then paged with Skip and Take (0 takes all).
        /// </summary>
        public List<TransactionDTO> GetTransactions(GetTransactionsDTO getTransactions, Guid userLoginGuid)
        {
            User loggedInUser = _GetLoggedInAdministrator(userLoginGuid);
            // A local administrator's requested AgencyId is replaced with their own. Only a system
            // administrator can therefore pass 0 and read every agency.
            int agencyId = loggedInUser.UserTypeId == (int)UserTypeEnum.SystemAdministrator ? getTransactions.AgencyId : loggedInUser.AgencyId;

            IQueryable<TransactionLog> query = _context.TransactionLogs;
            if (agencyId != 0)
                query = query.Where(t => t.AgencyId == agencyId);
            if (getTransactions.UserId.HasValue)
                query = query.Where(t => t.UserId == getTransactions.UserId || t.PerformedById == getTransactions.UserId);
            if (getTransactions.StartDate.HasValue)
            {
                // Cut to midnight, so the whole first day is included whatever time of day was
                // sent.
                DateTime start = getTransactions.StartDate.Value.Date;
                query = query.Where(t => t.DateTime >= start);
            }
            if (getTransactions.EndDate.HasValue)
            {
                // For example, an end date at 14:30 on the 5th becomes midnight at the start of
                // the 6th. The strict less-than then keeps every entry of the 5th.
                DateTime end = getTransactions.EndDate.Value.Date.AddDays(1);
                query = query.Where(t => t.DateTime < end);
            }
            if (!getTransactions.PageVisits)
                query = query.Where(t => t.TransactionMsgId != (int)TransactionType.VisitedPage);
            // When work types are chosen, entries without a work type are excluded. A null or
            // empty list applies no filter.
            if (getTransactions.WorkTypeIds != null && getTransactions.WorkTypeIds.Any())
                query = query.Where(t => t.WorkTypeId.HasValue && getTransactions.WorkTypeIds.Contains(t.WorkTypeId.Value));

            // Only "desc", in any letter case, counts as descending. Any other value sorts
            // ascending, except in the date default below.
            bool descending = string.Equals(getTransactions.SortDirection, "desc", StringComparison.OrdinalIgnoreCase);
            // Column names are matched case-insensitively against the lower-cased TransactionDTO
            // property names. An unknown or missing column falls back to the date.
            IOrderedQueryable<TransactionLog> sorted = (getTransactions.SortColumn ?? "").ToLowerInvariant() switch
            {
                "username" => _Sort(query, t => t.User.UserName, descending),
                "performedbyusername" => _Sort(query, t => t.PerformedBy.UserName, descending),
                "agencyname" => _Sort(query, t => t.Agency.AgencyName, descending),
                "notes" => _Sort(query, t => t.Notes, descending),
                "transactiontype" => _Sort(query, t => t.TransactionMsg.TransactionMessage1, descending),
                "worktypename" => _Sort(query, t => t.WorkType.Name, descending),
                _ => _Sort(query, t => t.DateTime, string.IsNullOrEmpty(getTransactions.SortDirection) || descending)
            };
            // Ordering by Id after the chosen key returns ties in a fixed order, so rows with
            // equal keys don't repeat or vanish between pages. A Take of 0 or less returns every
            // row after the skipped ones.
            query = sorted.ThenBy(t => t.Id).Skip(getTransactions.Skip);
            if (getTransactions.Take > 0)
                query = query.Take(getTransactions.Take);

            // The date default sorts newest first when no direction is given. An empty
            // SortDirection therefore gives descending dates but ascending values for the named
            // columns. An entry without a date shows DateTime.MinValue.
            return query.Select(t => new TransactionDTO
            {
                Username = t.User.UserName,
                PerformedByUsername = t.PerformedBy.UserName,
                AgencyName = t.Agency.AgencyName,
                Date = t.DateTime ?? System.DateTime.MinValue,
                Notes = t.Notes,
                TransactionType = t.TransactionMsg.TransactionMessage1,
                WorkTypeName = t.WorkType.Name
            }).ToList();
        }

        /// <summary>
        /// Generic over the key type so each switch arm can pass its own typed key expression. It
        /// returns IOrderedQueryable so that ThenBy can follow.
        /// </summary>
        private static IOrderedQueryable<TransactionLog> _Sort<TKey>(IQueryable<TransactionLog> query, Expression<Func<TransactionLog, TKey>> key, bool descending)
        {
            return descending ? query.OrderByDescending(key) : query.OrderBy(key);
        }

        private User _GetLoggedInAdministrator(Guid userLoginGuid)
        {
            var loggedInUser = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            if (loggedInUser == null) throw new Exception("User Not Found");
            // Any other user type, like an unknown login Guid, throws a plain Exception before any
            // log data is read.
            if (loggedInUser.UserTypeId != (int)UserTypeEnum.SystemAdministrator && loggedInUser.UserTypeId != (int)UserTypeEnum.LocalAdministrator)
                throw new Exception("Invalid Permissions");
            return loggedInUser;
        }
    }
}

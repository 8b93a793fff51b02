/*
 * Serves both as the user entity and as a repository over COPOSWebContext. As an entity it holds
 * scalar columns and navigation collections for the rows tied to a user; as a repository it looks
 * users up, inserts them and renames them. The context-taking constructor builds the repository
 * instance and the parameterless one builds entity instances, so only the former can run queries.
 * Login lookups share one private query builder that narrows UserLogin rows to active sessions and
 * is executed synchronously or asynchronously. The remaining methods format names and phone
 * numbers and rank user types.
 */
using COPOSWeb.Enums;
using COPOSWeb.ExtensionMethods;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace COPOSWeb.Repository;

public class User : IDisposable, Interface.IGenericRepository<User>
{
    /// <summary>
    /// Only the context constructor sets this. Instances made with the parameterless constructor
    /// have no context, and that includes the one GetSingle returns for a missing id, so repository
    /// methods and Dispose need the context-built instance.
    /// </summary>
    private readonly COPOSWebContext _context;

    /// <summary>
    /// Leaves every navigation collection null; Dispose below disposes the context passed in here.
    /// </summary>
    public User(COPOSWebContext context)
    {
        _context = context;
    }

    /// <summary>
    /// Creates empty sets for most navigation collections but not UserBookmarks, UserOptInEmails or
    /// UserWorkTypes, which stay null until loaded or assigned.
    /// </summary>
    public User()
    {
        AgencyBackupSpecialists = new HashSet<Agency>();
        AgencySpecialists = new HashSet<Agency>();
        BannerMessageUserAcknowledgements = new HashSet<BannerMessageUserAcknowledgement>();
        AgencyWeatherizationMonitors = new HashSet<Agency>();
        BoardApprovals = new HashSet<BoardApproval>();
        FeedbackAdmins = new HashSet<FeedbackAdmin>();
        M3CommunityDetails = new HashSet<M3CommunityDetail>();
        M3CommunityLevelInitiatives = new HashSet<M3CommunityLevelInitiative>();
        M3CommunityReportModifieds = new HashSet<M3CommunityReportModified>();
        NewsAndNotes = new HashSet<NewsAndNotes>();
        OsDocuments = new HashSet<OsDocument>();
        OsNotes = new HashSet<OsNote>();
        OsPermissions = new HashSet<OsPermission>();
        OsTransLogs = new HashSet<OsTransLog>();
        Overrides = new HashSet<Override>();
        QcLogCreatedBies = new HashSet<QcLog>();
        QcLogNotes = new HashSet<QcLogNote>();
        QcLogResolvedBies = new HashSet<QcLog>();
        Quarter1Submitteds = new HashSet<Quarter1Submitted>();
        Quarter2Submitteds = new HashSet<Quarter2Submitted>();
        Quarter3Submitteds = new HashSet<Quarter3Submitted>();
        Quarter4Submitteds = new HashSet<Quarter4Submitted>();
        SectionCompleteds = new HashSet<SectionCompleted>();
        SectionModifieds = new HashSet<SectionModified>();
        TargetNumbersSubmitteds = new HashSet<TargetNumbersSubmitted>();
        TransactionLogPerformedBies = new HashSet<TransactionLog>();
        TransactionLogUsers = new HashSet<TransactionLog>();
        UserAgreements = new HashSet<UserAgreement>();
        UserKeystoneLoginInformations = new HashSet<UserKeystoneLoginInformation>();
        UserPermissions = new HashSet<UserPermission>();
        WapBudgetAnswers = new HashSet<WapBudgetAnswer>();
        WapBudgetSubmissions = new HashSet<WapBudgetSubmission>();
        WapBudgetSubmissionsProcessor = new HashSet<WapBudgetSubmission>();
    }

    public int UserId { get; set; }

    public int AgencyId { get; set; }

    public string? UserName { get; set; }

    public string? Fname { get; set; }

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

    public bool? WeatherizationMonitor { get; set; }

    public bool? WeatherizationAdmin { get; set; }

    public bool? AllAlertAccess { get; set; }

    public bool? WorkPlanReadAccess { get; set; }

    public bool? WorkPlanWriteAccess { get; set; }

    public bool? WorkPlanSubmissionDelegation { get; set; }

    public bool? DiscretionaryRequestSubmissionDelegation { get; set; }

    public bool? OsApprovalDelegation { get; set; }

    public bool? ReportSubmissionDelegation { get; set; }

    public bool? Supervisor { get; set; }

    public virtual Agency Agency { get; set; } = null!;

    public virtual UserType? UserType { get; set; }

    public virtual ICollection<Agency> AgencyBackupSpecialists { get; set; }

    public virtual ICollection<Agency> AgencySpecialists { get; set; }

    public virtual ICollection<BannerMessageUserAcknowledgement> BannerMessageUserAcknowledgements { get; set; }

    public virtual ICollection<Agency> AgencyWeatherizationMonitors { get; set; }

    public virtual ICollection<BoardApproval> BoardApprovals { get; set; }

    public virtual ICollection<FeedbackAdmin> FeedbackAdmins { get; set; }

    public virtual ICollection<M3CommunityDetail> M3CommunityDetails { get; set; }

    public virtual ICollection<M3CommunityLevelInitiative> M3CommunityLevelInitiatives { get; set; }

    public virtual ICollection<M3CommunityReportModified> M3CommunityReportModifieds { get; set; }

    public virtual ICollection<NewsAndNotes> NewsAndNotes { get; set; }

    public virtual ICollection<OsDocument> OsDocuments { get; set; }

    public virtual ICollection<OsNote> OsNotes { get; set; }

    public virtual ICollection<OsPermission> OsPermissions { get; set; }

    public virtual ICollection<OsTransLog> OsTransLogs { get; set; }

    public virtual ICollection<Override> Overrides { get; set; }

    public virtual ICollection<QcLog> QcLogCreatedBies { get; set; }

    public virtual ICollection<QcLogNote> QcLogNotes { get; set; }

    public virtual ICollection<QcLog> QcLogResolvedBies { get; set; }

    public virtual ICollection<Quarter1Submitted> Quarter1Submitteds { get; set; }

    public virtual ICollection<Quarter2Submitted> Quarter2Submitteds { get; set; }

    public virtual ICollection<Quarter3Submitted> Quarter3Submitteds { get; set; }

    public virtual ICollection<Quarter4Submitted> Quarter4Submitteds { get; set; }

    public virtual ICollection<SectionCompleted> SectionCompleteds { get; set; }

    public virtual ICollection<SectionModified> SectionModifieds { get; set; }

    public virtual ICollection<TargetNumbersSubmitted> TargetNumbersSubmitteds { get; set; }

    public virtual ICollection<TransactionLog> TransactionLogPerformedBies { get; set; }

    public virtual ICollection<TransactionLog> TransactionLogUsers { get; set; }

    public virtual ICollection<UserAgreement> UserAgreements { get; set; }

    public virtual ICollection<UserBookmark> UserBookmarks { get; set; }

    public virtual ICollection<UserKeystoneLoginInformation> UserKeystoneLoginInformations { get; set; }

    public virtual ICollection<UserOptInEmail> UserOptInEmails { get; set; }

    public virtual ICollection<UserPermission> UserPermissions { get; set; }

    /// <summary>
    /// HasWorkType needs this collection, and neither constructor creates it, so it must be loaded
    /// or assigned before that call.
    /// </summary>
    public virtual ICollection<UserWorkType> UserWorkTypes { get; set; }

    public virtual ICollection<WapBudgetAnswer> WapBudgetAnswers { get; set; }

    public virtual ICollection<WapBudgetSubmission> WapBudgetSubmissions { get; set; }

    public virtual ICollection<WapBudgetSubmission> WapBudgetSubmissionsProcessor { get; set; }

    /// <summary>
    /// Disposes the context given to the constructor, so any other holder of that same context can
    /// no longer use it afterwards.
    /// </summary>
    public void Dispose()
    {
        _context.Dispose();
    }

    /// <summary>
    /// Looks the user up by UserId. A missing id yields a new empty User (UserId 0, no context)
    /// rather than null, so callers cannot detect absence with a null check.
    /// </summary>
    public User GetSingle(int userId)
    {
        var user = _context.Users.SingleOrDefault(s => s.UserId == userId);
        if (user != null)
            return user;
        return new User();
    }

    /// <summary>
    /// Works as an upsert. When no row has the entity's UserId, it adds and saves the entity and
    /// returns it. Otherwise it delegates to Update, so for an existing id only that row's UserName
    /// changes.
    /// </summary>
    public User Create(User entity)
    {
        var exist = _context.Users.SingleOrDefault(s => s.UserId == entity.UserId);

        if (exist == null)
        {
            _context.Users.Add(entity);
            _context.SaveChanges();
            return entity;
        }
        else
            return Update(entity);
    }

    /// <summary>
    /// Copies only UserName from the argument onto the tracked row and saves, so other changed
    /// fields on the argument are ignored. When no row matches, nothing is saved and the argument
    /// is returned as given.
    /// </summary>
    public User Update(User entity)
    {
        var exist = _context.Users.SingleOrDefault(s => s.UserId == entity.UserId);

        if (exist == null)
            return entity;
        else
        {
            exist.UserName = entity.UserName;
            _context.SaveChanges();
            return exist;
        }
    }

    /// <summary>
    /// This repository offers neither deletion nor listing; both this method and GetList throw
    /// NotSupportedException.
    /// </summary>
    public bool Delete(int Id)
    {
        throw new NotSupportedException();
    }

    public List<User> GetList()
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Returns an empty string when no user has the id; otherwise returns the stored UserName as
    /// is.
    /// </summary>
    public string GetUserNameFromUserId(int userId)
    {
        var user = _context.Users.SingleOrDefault(s => s.UserId == userId);
        if (user == null)
            return "";
        else
        {
            return user.UserName;
        }
    }

    /// <summary>
    /// Resolves a login GUID through the active-login filter with the User navigation included;
    /// returns null when no active login matches.
    /// </summary>
    public User? GetUserFromLoginGuid(Guid userLoginGuid)
    {
        var userLogin = this.GetActiveUserLogin(userLoginGuid, true);

        if (userLogin == null)
            return null;
        else
            return userLogin.User;
    }

    /// <summary>
    /// Builds the query without executing it. It keeps logins whose timeout and expiration dates
    /// are both later than DateTime.Now, whose GUID matches, whose LogOutDate is null and whose
    /// LoginDate is at least the UTC cutoff. Both getters below run it with SingleOrDefault, which
    /// throws if more than one row matches.
    /// </summary>
    private IQueryable<UserLogin> _GetActiveUserLoginQueryable(Guid userLoginGuid, bool includeUser)
    {
        IQueryable<UserLogin> query = _context.UserLogins.Where(login =>
                        login.TimeoutDate > DateTime.Now && login.ExpirationDate > DateTime.Now);
        if (includeUser)
        {
            query = query.Include(u => u.User);
        }

        query = query.Where(login => login.UserLoginGuid == userLoginGuid && login.LogOutDate == null);

        // The cutoff is computed once so the query compares against a fixed value; for example, at
        // 12:00 UTC, logins before 12:00 UTC the previous day are excluded.
        DateTime cutoff = DateTime.UtcNow.AddHours(-24.0);
        query = query.Where(login => login.LoginDate >= cutoff);

        return query;
    }

    public async Task<UserLogin?> GetActiveUserLoginAsync(Guid userLoginGuid, bool includeUser)
    {
        return await this._GetActiveUserLoginQueryable(userLoginGuid, includeUser).SingleOrDefaultAsync();
    }

    public UserLogin? GetActiveUserLogin(Guid userLoginGuid, bool includeUser)
    {
        return this._GetActiveUserLoginQueryable(userLoginGuid, includeUser).SingleOrDefault();
    }


    /// <summary>
    /// This method is purposefully named to be wordy so that individuals who see it will know it should not be used unless you really 
    /// need to get the user from a user login guid that may have situations where the login guid was not logged out
    /// </summary>
    public User? GetUserFromLoginGuidIgnoringTimeoutAndExpiration(Guid userLoginGuid)
    {
        //get the most recently logged in user of this guid
        var userLogin = _context.UserLogins.OrderByDescending(u => u.LoginDate).Include(login => login.User)
            .FirstOrDefault(login => login.UserLoginGuid == userLoginGuid && login.LogOutDate == null);

        //if not found return null
        if (userLogin == null)
            return null;

        //otherwise return valid user
        return userLogin.User;
    }

    /// <summary>
    /// Joins the first and last name with a space; if either is null the result is empty, so Fname
    /// "First" and Lname "Last" give "First Last".
    /// </summary>
    public string GetFullName()
    {
        if (Fname == null || Lname == null)
            return "";
        else
            return this.Fname + " " + this.Lname;
    }

    /// <summary>
    /// Follows the same null rule as GetFullName with the last name first: Fname "First" and Lname
    /// "Last" give "Last, First".
    /// </summary>
    public string GetLastNameCommaFirstName()
    {
        if (Fname == null || Lname == null)
            return "";
        else
            return $"{this.Lname}, {this.Fname}";
    }

    /// <summary>
    /// Keeps only digits, drops leading 1s, then formats by length. For example, "1-555-123-4567"
    /// becomes "15551234567", then "5551234567", then "(555) 123-4567"; seven digits such as
    /// "1234567" give "123-4567".
    /// </summary>
    public string GetFullPhoneNumber()
    {
        //make phone just numbers
        string phone = Regex.Replace(this.Phone ?? "", "[^0-9]", "");
        // A null Phone is treated as empty here. TrimStart removes every leading 1 digit, not just
        // the first.
        if (phone.StartsWith("1")) phone = phone.TrimStart('1');

        string formattedPhone;
        //if 10 digits, assume American number formatted as (xxx) xxx-1234
        if (phone.Length == 10)
        {
            formattedPhone = "(" + phone.Substring(0, 3) + ")";
            formattedPhone += " " + phone.Substring(3, 3) + "-";
            formattedPhone += phone.Substring(6, 4);
        }
        //otherwise if 7 digits, assume format of xxx-1234
        else if (phone.Length == 7)
        {
            formattedPhone = phone.Substring(0, 3) + "-";
            formattedPhone += phone.Substring(3, 4);
        }
        //otherwise do nothing (error)
        else
        {
            // Any other length, including zero, leaves the number text empty. The extension step
            // after this still runs when Ext parses as an int and is not exactly "0", so Ext "542"
            // alone gives " Ext. 542".
            formattedPhone = "";
        }

        //add extension if it exists (e.x. " Ext. 542")
        if (int.TryParse(this.Ext, out _) && Ext != "0")
            formattedPhone += $" Ext. {this.Ext}";

        return formattedPhone;
    }

    /// <summary>
    /// Casts the nullable UserTypeId to the enum and ranks it with UserTypeIsHigher, so the user's
    /// type must be set before calling.
    /// </summary>
    public bool HasHigherPermissionsThan(UserTypeEnum userType)
    {
        return User.UserTypeIsHigher((UserTypeEnum)this.UserTypeId, userType);
    }

    /// <summary>
    /// Applies a strict ranking. User and AggregateReadonly outrank nobody, LocalAdministrator
    /// outranks only User, and ExecutiveDirector outranks User and LocalAdministrator.
    /// SystemAdministrator outranks every type except itself, so equal types are never higher. For
    /// example, (ExecutiveDirector, SystemAdministrator) is false while (SystemAdministrator,
    /// ExecutiveDirector) is true. Any other first argument throws ArgumentOutOfRangeException.
    /// </summary>
    public static bool UserTypeIsHigher(UserTypeEnum higherUserType, UserTypeEnum lowerUserType)
    {
        switch (higherUserType)
        {
            case UserTypeEnum.User:
            case UserTypeEnum.AggregateReadonly:
                return false;
            case UserTypeEnum.LocalAdministrator:
                return lowerUserType == UserTypeEnum.User;
            case UserTypeEnum.ExecutiveDirector:
                return lowerUserType == UserTypeEnum.User || lowerUserType == UserTypeEnum.LocalAdministrator;
            case UserTypeEnum.SystemAdministrator:
                return !(lowerUserType == UserTypeEnum.SystemAdministrator);
            default:
                throw new ArgumentOutOfRangeException(nameof(higherUserType));
        }
    }

    /// <summary>
    /// Compares the raw UserTypeId with the enum's integer value, so a null UserTypeId matches no
    /// type.
    /// </summary>
    public bool IsUserType(UserTypeEnum usertype)
    {
        return this.UserTypeId == (int)usertype;
    }

    /// <summary>
    /// Requires both a SystemAdministrator type and HasPromotedRoles judged true by IsTrue.
    /// </summary>
    public bool IsPromotedAdmin()
    {
        return this.IsUserType(UserTypeEnum.SystemAdministrator) && this.HasPromotedRoles.IsTrue();
    }

    /// <summary>
    /// Throws a plain Exception rather than returning false when UserWorkTypes is null. Otherwise
    /// it is true if any loaded entry carries the given work type id.
    /// </summary>
    public bool HasWorkType(int workTypeId)
    {
        if (UserWorkTypes == null)
            throw new Exception("User.UserWorkTypes must have a value to call HasWorkType()");
        return UserWorkTypes.Any(t => t.WorkTypeId == workTypeId);
    }
}

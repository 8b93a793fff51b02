/*
 * Handles sign-in, sessions, access requests and the user agreement. Login checks credentials with
 * the Keystone client and records the Keystone account the first time it appears. If that account
 * is linked to an active COPOS user, Login opens a UserLogin session whose Guid the other calls
 * pass back. UpdateActiveUserInfo slides a session's timeout, Logout closes the session, and
 * GetActiveUsers lists the open ones. A Keystone account without a COPOS user goes through
 * GetRequestSystemAccessViewModel, GetRequestSystemAccessWorkTypesViewModel and
 * RequestSystemAccess, which saves the request and mails the agency's local administrators.
 * GetTermsViewModel shows the agreement in force and SignUserAgreement records it.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.Service.EmailService;
using COPOSWeb.Repository.ViewModel.Login;
using COPOSWeb.Repository.ViewModel.RequestSystemAccess;
using Microsoft.EntityFrameworkCore;
using WelvoTro.WebAPI.Client;
using WelvoTro.WebAPI.Client.Models;
using ResponseCode = WelvoTro.WebAPI.Client.WelvoTroClient.Models.Enums.WelvoTroResponseCode;

namespace COPOSWeb.Repository.Service.UserLoginService
{
    /// <summary>
    /// Signs users in through Keystone Login (the WelvoTroWebAPIClient client, which finds the service through the
    /// SERVICE_URL app setting) and keeps their COPOS sessions as UserLogin rows. The application
    /// code, the session lengths and the Keystone links come from the settings.
    /// </summary>
    public class UserLoginService : IUserLoginService, IDisposable
    {
        private readonly COPOSWebContext _context;
        private readonly IConfiguration _configuration;
        private readonly IEmailService _emailService;
        private readonly IPdfGeneratorService _pdfGeneratorService;

        public UserLoginService(COPOSWebContext context, IConfiguration configuration, IEmailService emailService, IPdfGeneratorService pdfGeneratorService)
        {
            _context = context;
            _configuration = configuration;
            _emailService = emailService;
            _pdfGeneratorService = pdfGeneratorService;
        }

        /// <summary>
        /// Disposes the context this service was given, so nothing else may use that context after
        /// this service is disposed.
        /// </summary>
        public void Dispose()
        {
            _context.Dispose();
        }

        /// <summary>
        /// Read and parsed on every use. Guid.Parse throws when the setting is missing or not a
        /// Guid, so a bad setting makes Login throw.
        /// </summary>
        private Guid _AppCode => Guid.Parse(_configuration["Keystone:AppCode"]);

        /// <summary>
        /// Local time, 30 minutes from now unless the setting says otherwise. Login and
        /// UpdateActiveUserInfo both use it, and GetActiveUsers compares it with DateTime.Now.
        /// </summary>
        private DateTime _NewTimeoutDate() => DateTime.Now.AddMinutes(_configuration.GetValue("Login:SessionTimeoutMinutes", 30));

        private User _GetLoggedInUser(Guid userLoginGuid)
        {
            var loggedInUser = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            if (loggedInUser == null) throw new Exception("User Not Found");
            return loggedInUser;
        }

        /// <summary>
        /// The agreement in force: the newest one whose effective date has come; null when none.
        /// </summary>
        private UserAgreementInfo? _GetCurrentAgreement() => _context.UserAgreementInfos
            .Where(a => a.EffectiveDate <= DateTime.Now).OrderByDescending(a => a.EffectiveDate).FirstOrDefault();

        /// <summary>
        /// Matched case-insensitively by lower-casing both sides. SingleOrDefault throws if two
        /// stored rows differ only in letter case.
        /// </summary>
        private UserKeystoneLoginInformation? _GetKeystoneLoginInformation(string keystoneGuid) => _context.UserKeystoneLoginInformations
            .SingleOrDefault(k => k.KeystoneIduserGuid.ToLower() == (keystoneGuid ?? "").ToLower());

        /// <summary>
        /// The code is cast to a nullable enum, so a missing session falls to the default arm. For
        /// example, a null session gives "Login Failed", while an unlisted code that carries a
        /// message passes that message on.
        /// </summary>
        private static string _GetLoginFailedMessage(UserSessionInfo session) => (ResponseCode?)session?.ResponseCode switch
        {
            ResponseCode.INCORRECT_PASSWORD or ResponseCode.USERNAME_NOT_FOUND or ResponseCode.INVALID_USERNAME => "The username or password is incorrect.",
            ResponseCode.ACCOUNT_LOCKED => "Your Keystone Login account is locked. Use the Keystone Login links to unlock it.",
            ResponseCode.ACCOUNT_DISABLED => "Your Keystone Login account is disabled. Please contact the Keystone Login Help Desk.",
            ResponseCode.ACCOUNT_MIGRATION_REQUIRED => "Your account must be migrated to Keystone Login before you can log in.",
            _ => string.IsNullOrWhiteSpace(session?.Message) ? "Login Failed" : session.Message
        };

        public LoginViewModel Login(string username, string password, string browser)
        {
            var result = new LoginViewModel();
            var keystoneLogin = new WelvoTro.WebAPI.Client.WelvoTroClient.WelvoTroClient().Keystonelogin.Login(new LoginUser(username, password, _AppCode));
            var session = keystoneLogin?.UserSessionInfo;
            // Failure covers any non-OK code, a missing response, and an OK response without a
            // Keystone user Guid. Nothing is written to the database in these cases.
            if (session?.ResponseCode != (int)ResponseCode.OK || session.KeystoneIdUserGuid == null)
            {
                result.LoginFailedMessage = _GetLoginFailedMessage(session);
                return result;
            }

            // Returned even when no COPOS user is linked. The access-request methods look the
            // Keystone account up by this value.
            result.KeystoneGuid = session.KeystoneIdUserGuid.Value.ToString();
            var keystoneInformation = _GetKeystoneLoginInformation(result.KeystoneGuid);
            if (keystoneInformation == null)
            {
                // First sign-in of this Keystone account: keep its profile for the access request.
                var profile = keystoneLogin.UserProfile ?? new UserProfile();
                // When no profile comes back, the typed username is kept and the name and contact
                // fields stay null until an access request fills them.
                keystoneInformation = new UserKeystoneLoginInformation
                {
                    Username = profile.UserName ?? username,
                    FirstName = profile.FirstName,
                    LastName = profile.LastName,
                    Email = profile.Email,
                    Phone = profile.MobilePhoneNumber,
                    KeystoneIduserGuid = result.KeystoneGuid,
                    AccessRequested = false,
                    Denied = false
                };
                _context.UserKeystoneLoginInformations.Add(keystoneInformation);
                _context.SaveChanges();
            }

            // Single throws if the linked UserId has no user row.
            var user = keystoneInformation.UserId == null ? null : _context.Users.Include(u => u.Agency).Single(u => u.UserId == keystoneInformation.UserId);
            // Disposed or inactive users are refused with LoginSuccess left false, so a valid
            // Keystone sign-in alone doesn't admit them.
            if (user != null && (user.Disposed == true || user.Active != true))
            {
                result.LoginFailedMessage = "Your COPOS account is inactive. Please contact your local administrator.";
                return result;
            }

            // LoginSuccess with CoposAccessApproved false means the Keystone credentials were
            // accepted but no COPOS user is linked. The method then returns without opening a
            // session.
            result.LoginSuccess = true;
            result.CoposAccessApproved = user != null;
            if (user == null) return result;

            user.LastLogin = DateTime.Now;
            user.Browser = browser;
            // The agency's last login is set to the same moment as the user's.
            user.Agency.LastLogin = user.LastLogin;
            // UpdateActiveUserInfo pushes the timeout forward. The expiration, 480 minutes by
            // default, is fixed here and ends the session however active it stays.
            var userLogin = new UserLogin
            {
                UserLoginGuid = Guid.NewGuid(),
                UserId = user.UserId,
                // LoginDate is kept in UTC, as the active-session check in User reads it.
                LoginDate = DateTime.UtcNow,
                TimeoutDate = _NewTimeoutDate(),
                ExpirationDate = DateTime.Now.AddMinutes(_configuration.GetValue("Login:SessionExpirationMinutes", 480))
            };
            _context.UserLogins.Add(userLogin);
            // One save writes the user's and the agency's last login together with the new
            // session.
            _context.SaveChanges();

            var agreement = _GetCurrentAgreement();
            result.UserLoginGuid = userLogin.UserLoginGuid;
            result.TimeoutDate = userLogin.TimeoutDate;
            result.ExpirationDate = userLogin.ExpirationDate;
            // With no agreement in force there is nothing to sign, so the flag is true. Otherwise
            // the user needs a row for the current agreement; a signed older agreement doesn't
            // count.
            result.UserAgreementSigned = agreement == null || _context.UserAgreements.Any(a => a.UserId == user.UserId && a.AgreementId == agreement.AgreementId);
            return result;
        }

        public LoginViewModel Logout(Guid userLoginGuid)
        {
            // Only a session not yet logged out is closed. An unknown or already closed Guid
            // returns a message and changes nothing.
            var userLogin = _context.UserLogins.SingleOrDefault(l => l.UserLoginGuid == userLoginGuid && l.LogOutDate == null);
            if (userLogin == null) return new LoginViewModel { UserLoginGuid = userLoginGuid, LoginFailedMessage = "No open session was found." };

            userLogin.LogOutDate = DateTime.Now;
            _context.SaveChanges();
            return new LoginViewModel { UserLoginGuid = userLoginGuid, TimeoutDate = userLogin.TimeoutDate, ExpirationDate = userLogin.ExpirationDate, CoposAccessApproved = true };
        }

        public DateTime UpdateActiveUserInfo(ActiveUserInfoDTO activeUserInfo, Guid userLoginGuid)
        {
            // Throws for a login Guid that GetActiveUserLogin doesn't return.
            var userLogin = new User(_context).GetActiveUserLogin(userLoginGuid, false);
            if (userLogin == null) throw new Exception("User Not Found");

            userLogin.CurrentUrl = activeUserInfo.CurrentUrl;
            // A null work type keeps the one already recorded for the session.
            userLogin.WorkTypeId = activeUserInfo.WorkTypeId ?? userLogin.WorkTypeId;
            // Only the timeout slides: with the default setting, a call at 10:00 moves it to
            // 10:30, while the expiration set at sign-in stays. The new timeout is returned.
            userLogin.TimeoutDate = _NewTimeoutDate();
            _context.SaveChanges();
            return userLogin.TimeoutDate;
        }

        public string GetEnvironmentName()
        {
            return _configuration["EnvironmentName"];
        }

        public KeystoneResourcesViewModel GetKeystoneResourcesViewModel()
        {
            // A missing section binds to null, and an empty model is returned in its place.
            return _configuration.GetSection("Keystone:Resources").Get<KeystoneResourcesViewModel>() ?? new KeystoneResourcesViewModel();
        }

        /// <summary>
        /// The agency suggested is the one whose e-mail domains (Agency.Domains, separated by
        /// commas, semicolons or spaces) hold the domain of the requester's e-mail address.
        /// </summary>
        public RequestSystemAccessViewModel GetRequestSystemAccessViewModel(string keystoneGuid)
        {
            var keystoneInformation = _GetKeystoneLoginInformation(keystoneGuid);
            if (keystoneInformation == null) throw new Exception("Keystone Login Not Found");

            // Disposed agencies are neither listed nor suggested.
            var agencies = _context.Agencies.Where(a => a.Disposed != true).OrderBy(a => a.AgencyName).ToList();
            string emailDomain = (keystoneInformation.Email ?? "").Split('@').Skip(1).FirstOrDefault() ?? "";
            // An agency saved on an earlier request wins. Otherwise the suggestion is the first
            // agency, in name order, whose Domains entries, with a leading '@' trimmed, match. For
            // example, Domains "@city.gov; county.gov" matches "city.gov".
            int? suggestedAgencyId = keystoneInformation.AgencyId ?? agencies.FirstOrDefault(a => emailDomain != "" && (a.Domains ?? "")
                .Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Any(d => string.Equals(d.TrimStart('@'), emailDomain, StringComparison.OrdinalIgnoreCase)))?.AgencyId;

            return new RequestSystemAccessViewModel
            {
                Agencies = agencies.Select(a => new AgencyDTO { AgencyId = a.AgencyId, AgencyName = a.AgencyName }).ToList(),
                FirstName = keystoneInformation.FirstName,
                LastName = keystoneInformation.LastName,
                Email = keystoneInformation.Email,
                Phone = keystoneInformation.Phone,
                Ext = keystoneInformation.Extension,
                SuggestedAgencyId = suggestedAgencyId
            };
        }

        /// <summary>
        /// Every work type; those the agency runs can be chosen, and those asked for before are
        /// marked as the user's.
        /// </summary>
        public RequestSystemAccessWorkTypesViewModel GetRequestSystemAccessWorkTypesViewModel(int agencyId, string keystoneGuid)
        {
            // Enabled repeats AgencyHasWorkType, so only the chosen agency's work types can be
            // picked. Earlier requests are found by a case-insensitive match on the Keystone Guid.
            var agencyWorkTypeIds = _context.AgencyWorkTypes.Where(w => w.AgencyId == agencyId).Select(w => w.WorkTypeId).ToList();
            var requestedWorkTypeIds = _context.UserKeystoneLoginInformationWorkTypes
                .Where(w => w.KeystoneIDUserGuid.ToLower() == (keystoneGuid ?? "").ToLower()).Select(w => w.WorkTypeId).ToList();

            return new RequestSystemAccessWorkTypesViewModel
            {
                WorkTypes = _context.WorkTypes.OrderBy(w => w.Id).ToList().Select(w => new WorkTypeDTO
                {
                    WorkTypeId = w.Id,
                    Name = w.Name,
                    AgencyHasWorkType = agencyWorkTypeIds.Contains(w.Id),
                    UserHasWorkType = requestedWorkTypeIds.Contains(w.Id),
                    Enabled = agencyWorkTypeIds.Contains(w.Id)
                }).ToList()
            };
        }

        public RequestSystemAccessResponseViewModel RequestSystemAccess(RequestSystemAccessDTO requestSystemAccess)
        {
            var keystoneInformation = _GetKeystoneLoginInformation(requestSystemAccess.KeystoneGuid);
            // Unknown accounts, and accounts already linked to a COPOS user, get a message and
            // nothing is saved.
            if (keystoneInformation == null)
                return new RequestSystemAccessResponseViewModel { Message = "Your Keystone Login was not found. Please log in again." };
            if (keystoneInformation.UserId != null)
                return new RequestSystemAccessResponseViewModel { Message = "You already have access to COPOS." };

            var agency = _context.Agencies.Include(a => a.AgencyWorkTypes).SingleOrDefault(a => a.AgencyId == requestSystemAccess.AgencyId && a.Disposed != true);
            // Requested work types the agency doesn't run are dropped and duplicates removed. If
            // none remain, or the agency is missing or disposed, the request is refused.
            var workTypeIds = (requestSystemAccess.WorkTypes ?? new List<WorkTypeDTO>()).Select(w => w.WorkTypeId)
                .Where(id => agency != null && agency.AgencyWorkTypes.Any(a => a.WorkTypeId == id)).Distinct().ToList();
            if (agency == null || workTypeIds.Count == 0)
                return new RequestSystemAccessResponseViewModel { Message = "Please select your agency and at least one of its programs." };

            // A new request overwrites the contact details, clears an earlier denial and replaces
            // the work types requested before.
            keystoneInformation.AgencyId = agency.AgencyId;
            keystoneInformation.Phone = requestSystemAccess.Phone;
            keystoneInformation.Extension = requestSystemAccess.Ext;
            keystoneInformation.Email = requestSystemAccess.Email;
            keystoneInformation.AccessRequested = true;
            keystoneInformation.Denied = false;
            keystoneInformation.RequestDate = DateTime.Now;
            _context.UserKeystoneLoginInformationWorkTypes.RemoveRange(_context.UserKeystoneLoginInformationWorkTypes
                .Where(w => w.KeystoneIDUserGuid == keystoneInformation.KeystoneIduserGuid));
            _context.UserKeystoneLoginInformationWorkTypes.AddRange(workTypeIds.Select(id => new UserKeystoneLoginInformationWorkType { KeystoneIDUserGuid = keystoneInformation.KeystoneIduserGuid, WorkTypeId = id }));
            // The request is saved before any mail goes out, so it stands even when no local
            // administrator can be mailed.
            _context.SaveChanges();

            // Only non-disposed local administrators of the chosen agency who have an e-mail
            // address are notified.
            var localAdministrators = _context.Users.Where(u => u.AgencyId == agency.AgencyId && u.UserTypeId == (int)UserTypeEnum.LocalAdministrator && u.Disposed != true && u.Email != null).ToList();
            if (localAdministrators.Count > 0)
            {
                var workTypeNames = _context.WorkTypes.Where(w => workTypeIds.Contains(w.Id)).Select(w => w.Name).ToList();
                _emailService.SendEmail(new EmailParams
                {
                    Recipients = localAdministrators.Select(u => u.Email).ToList(),
                    Subject = "COPOS access request",
                    Header = "COPOS access request",
                    Body = $"{keystoneInformation.FirstName} {keystoneInformation.LastName} ({keystoneInformation.Username}, {keystoneInformation.Email}, {keystoneInformation.Phone}"
                        + (string.IsNullOrWhiteSpace(keystoneInformation.Extension) ? "" : " ext. " + keystoneInformation.Extension)
                        + $") has requested access to COPOS for {agency.AgencyName} ({string.Join(", ", workTypeNames)}). Please review the request in User Management.",
                    Signature = true
                });
            }

            // AccessRequestSent is true either way. The message tells the requester whether a
            // local administrator was mailed.
            return new RequestSystemAccessResponseViewModel
            {
                AccessRequestSent = true,
                Message = localAdministrators.Count > 0
                    ? "Your request has been sent to your agency's local administrator. You will receive an e-mail once it has been reviewed."
                    : "Your request has been saved. You will receive an e-mail once it has been reviewed."
            };
        }

        public TermsViewModel GetTermsViewModel(Guid userLoginGuid)
        {
            User loggedInUser = _GetLoggedInUser(userLoginGuid);
            // The file path is null when no agreement is in force.
            return new TermsViewModel { CurrentAgreementFilePath = _GetCurrentAgreement()?.FilePath, UserFullName = loggedInUser.GetFullName() };
        }

        /// <summary>
        /// Records that the user accepts the agreement in force and mails the user the signed agreement
        /// as a PDF; false when there is none to sign.
        /// </summary>
        public bool SignUserAgreement(Guid userLoginGuid)
        {
            User loggedInUser = _GetLoggedInUser(userLoginGuid);
            var agreement = _GetCurrentAgreement();
            if (agreement == null) return false;

            // Signing twice is harmless: an existing acceptance returns true without adding a
            // second row or sending a second mail. The PDF is generated and mailed only after the
            // new acceptance is saved.
            if (!_context.UserAgreements.Any(a => a.UserId == loggedInUser.UserId && a.AgreementId == agreement.AgreementId))
            {
                _context.UserAgreements.Add(new UserAgreement { UserId = loggedInUser.UserId, AgreementId = agreement.AgreementId, AgreeDate = DateTime.Now });
                _context.SaveChanges();
                _pdfGeneratorService.GenerateAndEmailSignedUserAgreement(agreement, loggedInUser);
            }
            return true;
        }

        /// <summary>
        /// The open sessions (the rule of User's active-login check), for a system administrator.
        /// </summary>
        public List<ActiveUserViewModel> GetActiveUsers(Guid userLoginGuid)
        {
            User loggedInUser = _GetLoggedInUser(userLoginGuid);
            if (!loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator)) throw new Exception("Invalid Permissions");

            // Sessions whose login is more than 24 hours old are left out even if their timeout
            // and expiration lie later. LoginDate is compared in UTC, while the timeout and
            // expiration are compared in local time.
            DateTime cutoff = DateTime.UtcNow.AddHours(-24.0);
            // Work type names are loaded once. A session with no work type, or an unknown one,
            // shows an empty name.
            var workTypes = _context.WorkTypes.ToDictionary(w => w.Id, w => w.Name);
            // The rows are read, newest login first, before mapping, because GetFullPhoneNumber
            // runs in memory on each loaded User.
            return _context.UserLogins.Include(l => l.User).ThenInclude(u => u.Agency)
                .Where(l => l.LogOutDate == null && l.TimeoutDate > DateTime.Now && l.ExpirationDate > DateTime.Now && l.LoginDate >= cutoff)
                .OrderByDescending(l => l.LoginDate).ToList()
                .Select(l => new ActiveUserViewModel
                {
                    Username = l.User.UserName,
                    LoginDate = l.LoginDate,
                    AgencyName = l.User.Agency.AgencyName,
                    PhoneNumber = l.User.GetFullPhoneNumber(),
                    CurrentPage = l.CurrentUrl ?? "",
                    WorkTypeName = l.WorkTypeId != null && workTypes.TryGetValue(l.WorkTypeId.Value, out var name) ? name : ""
                }).ToList();
        }
    }
}

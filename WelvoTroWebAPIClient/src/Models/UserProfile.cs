/*
 * Holds a full user record for JSON exchange through Newtonsoft.Json. The record covers identity
 * keys, name and contact data, password fields, three security question and answer pairs,
 * verification and login history, account status flags and an optional nested PALoginUser. Unlike
 * the request models beside it, the class has no CustomInit hook, so its constructors do nothing
 * beyond the assignments. Validate is the only logic: it makes no checks of its own and passes the
 * call to the nested PaLoginUser when one is present, which throws a Microsoft.Rest
 * ValidationException if that user's UserName is null. Neither constructor calls Validate, so the
 * check happens only when a caller invokes it.
 */
namespace WelvoTro.WebAPI.Client.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    public partial class UserProfile
    {
        /// <summary>
        /// Initializes a new instance of the UserProfile class.
        /// </summary>
        public UserProfile() {  
        }

        /// <summary>
        /// Initializes a new instance of the UserProfile class.
        /// </summary>
        public UserProfile(int? keystoneIdUserID = default(int?), System.Guid? keystoneIdUserGuid = default(System.Guid?), System.Guid? activeDirectoryGuid = default(System.Guid?), string userName = default(string), string domain = default(string), string firstName = default(string), string lastName = default(string), string email = default(string), string password = default(string), string confirmPassword = default(string), string mobilePhoneNumber = default(string), System.DateTime? dateOfBirth = default(System.DateTime?), string securityQuestionOne = default(string), string securityQuestionAnswerOne = default(string), string securityQuestionTwo = default(string), string securityQuestionAnswerTwo = default(string), string securityQuestionThree = default(string), string securityQuestionAnswerThree = default(string), bool? isKeystoneAccount = default(bool?), bool? isMfaEnabled = default(bool?), int? verificationLevel = default(int?), int? verificationProvider = default(int?), System.DateTime? verificationDateTime = default(System.DateTime?), long? failedLoginAttempts = default(long?), System.DateTime? lastUpdate = default(System.DateTime?), System.DateTime? lastLogin = default(System.DateTime?), System.DateTime? lastLoginDateOnly = default(System.DateTime?), bool? accountIsDisabled = default(bool?), bool? isAccountLockedOut = default(bool?), bool? updatesAllowed = default(bool?), string googleGuid = default(string), PALoginUser paLoginUser = default(PALoginUser))
        {
            // Each of the 32 arguments defaults to null and goes straight into its property, so
            // new UserProfile(userName: "a") yields one set field and 31 nulls. That is the same
            // result as the parameterless constructor followed by one assignment.
            KeystoneIdUserID = keystoneIdUserID;
            // The profile carries three identifiers of different types, an int? id and two Guid?
            // values. They are assigned independently, and nothing here ties them to the same
            // user.
            KeystoneIdUserGuid = keystoneIdUserGuid;
            ActiveDirectoryGuid = activeDirectoryGuid;
            UserName = userName;
            Domain = domain;
            FirstName = firstName;
            LastName = lastName;
            Email = email;
            Password = password;
            ConfirmPassword = confirmPassword;
            MobilePhoneNumber = mobilePhoneNumber;
            DateOfBirth = dateOfBirth;
            // The security fields use longer names than the Question1 and Answer1 properties of
            // AddUserData and UpdateUserData. Nothing converts between these classes, so a caller
            // moving data across must map SecurityQuestionOne to Question1 and so on itself.
            SecurityQuestionOne = securityQuestionOne;
            SecurityQuestionAnswerOne = securityQuestionAnswerOne;
            SecurityQuestionTwo = securityQuestionTwo;
            SecurityQuestionAnswerTwo = securityQuestionAnswerTwo;
            SecurityQuestionThree = securityQuestionThree;
            SecurityQuestionAnswerThree = securityQuestionAnswerThree;
            IsKeystoneAccount = isKeystoneAccount;
            IsMfaEnabled = isMfaEnabled;
            // VerificationLevel and VerificationProvider are plain int? codes with no enumeration
            // or range check here, so any integer, negative ones included, is accepted.
            VerificationLevel = verificationLevel;
            VerificationProvider = verificationProvider;
            VerificationDateTime = verificationDateTime;
            // FailedLoginAttempts is long? rather than int?, so a count above int.MaxValue
            // (2147483647) still fits.
            FailedLoginAttempts = failedLoginAttempts;
            LastUpdate = lastUpdate;
            // LastLogin and LastLoginDateOnly are separate DateTime? values, and nothing here
            // derives one from the other. A reader cannot assume that LastLoginDateOnly equals
            // LastLogin.Date.
            LastLogin = lastLogin;
            LastLoginDateOnly = lastLoginDateOnly;
            // These flags are bool?, so readers must decide how to treat null. For example,
            // AccountIsDisabled == true evaluates to false both when the value is false and when
            // it is null.
            AccountIsDisabled = accountIsDisabled;
            IsAccountLockedOut = isAccountLockedOut;
            UpdatesAllowed = updatesAllowed;
            // GoogleGuid is a string, unlike the Guid? identifiers above, so any text is accepted
            // without parsing.
            GoogleGuid = googleGuid;
            // PALoginUser is a class, so this stores a reference to the caller's instance, not a
            // copy. Later changes to that object show through this profile and through Validate.
            PaLoginUser = paLoginUser;

        }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "KeystoneIdUserID")]
        public int? KeystoneIdUserID { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "KeystoneIdUserGuid")]
        public System.Guid? KeystoneIdUserGuid { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "ActiveDirectoryGuid")]
        public System.Guid? ActiveDirectoryGuid { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "UserName")]
        public string UserName { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "Domain")]
        public string Domain { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "FirstName")]
        public string FirstName { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "LastName")]
        public string LastName { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "Email")]
        public string Email { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "Password")]
        public string Password { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "ConfirmPassword")]
        public string ConfirmPassword { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "MobilePhoneNumber")]
        public string MobilePhoneNumber { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "DateOfBirth")]
        public System.DateTime? DateOfBirth { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "SecurityQuestionOne")]
        public string SecurityQuestionOne { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "SecurityQuestionAnswerOne")]
        public string SecurityQuestionAnswerOne { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "SecurityQuestionTwo")]
        public string SecurityQuestionTwo { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "SecurityQuestionAnswerTwo")]
        public string SecurityQuestionAnswerTwo { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "SecurityQuestionThree")]
        public string SecurityQuestionThree { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "SecurityQuestionAnswerThree")]
        public string SecurityQuestionAnswerThree { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "IsKeystoneAccount")]
        public bool? IsKeystoneAccount { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "IsMfaEnabled")]
        public bool? IsMfaEnabled { get; set; }
        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "VerificationLevel")]
        public int? VerificationLevel { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "VerificationProvider")]
        public int? VerificationProvider { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "VerificationDateTime")]
        public System.DateTime? VerificationDateTime { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "FailedLoginAttempts")]
        public long? FailedLoginAttempts { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "LastUpdate")]
        public System.DateTime? LastUpdate { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "LastLogin")]
        public System.DateTime? LastLogin { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "LastLoginDateOnly")]
        public System.DateTime? LastLoginDateOnly { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "AccountIsDisabled")]
        public bool? AccountIsDisabled { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "IsAccountLockedOut")]
        public bool? IsAccountLockedOut { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "UpdatesAllowed")]
        public bool? UpdatesAllowed { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "GoogleGuid")]
        public string GoogleGuid { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "PaLoginUser")]
        public PALoginUser PaLoginUser { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // A null PaLoginUser skips the nested check, so a profile without one always passes
            // Validate.
            if (PaLoginUser != null)
            {
                // PALoginUser.Validate throws ValidationException with CannotBeNull when its
                // UserName is null, and the exception is not caught here, so it propagates to the
                // caller. An empty UserName passes, because only null is tested.
                PaLoginUser.Validate();
            }

        }
    }
}

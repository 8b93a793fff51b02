/*
 * Carries changes to an existing portal user as a Newtonsoft.Json request body, with each property
 * written under the key in its JsonProperty attribute. The user is identified by
 * IdentityPortalUserGuid rather than by a user name. The field set follows AddUserData, except
 * that it has no UserName, Password or ConfirmPassword and adds ValidatePassword,
 * PasswordToValidate and AuthorizedUser. Both constructors assign properties and end with the
 * partial CustomInit hook, and no member checks or combines the values.
 */
namespace WelvoTro.WebAPI.Client.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Used for update user data, retrieving user status
    /// </summary>
    public partial class UpdateUserData
    {
        /// <summary>
        /// Initializes a new instance of the UpdateUserData class.
        /// </summary>
        public UpdateUserData()
        {
          // With no arguments every property stays null, including IdentityPortalUserGuid, so an
          // instance made here names no user until that Guid is set.
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the UpdateUserData class.
        /// </summary>
        public UpdateUserData(System.Guid? identityPortalUserGuid = default(System.Guid?), string firstName = default(string), string lastName = default(string), string email = default(string), string mobilePhoneNumber = default(string), System.DateTime? dateOfBirth = default(System.DateTime?), string question1 = default(string), string answer1 = default(string), string question2 = default(string), string answer2 = default(string), string question3 = default(string), string answer3 = default(string), bool? isKeystoneAccount = default(bool?), bool? isMfaEnabled = default(bool?), bool? validatePassword = default(bool?), string passwordToValidate = default(string), string authorizedUser = default(string), string appCode = default(string))
        {
            // IdentityPortalUserGuid is Guid?, so a value left out stays null, which is distinct
            // from Guid.Empty.
            IdentityPortalUserGuid = identityPortalUserGuid;
            FirstName = firstName;
            LastName = lastName;
            Email = email;
            MobilePhoneNumber = mobilePhoneNumber;
            DateOfBirth = dateOfBirth;
            // The three question and answer pairs are flat, numbered properties, and Question3 is
            // paired with Answer3 only by the shared number.
            Question1 = question1;
            Answer1 = answer1;
            Question2 = question2;
            Answer2 = answer2;
            Question3 = question3;
            Answer3 = answer3;
            // These flags are bool?, so each keeps three states, and null is kept apart from false
            // when the object is built here.
            IsKeystoneAccount = isKeystoneAccount;
            IsMfaEnabled = isMfaEnabled;
            // ValidatePassword and PasswordToValidate are independent in this class. Setting the
            // flag true neither requires nor fills the password string, and a password given with
            // the flag null or false is still carried.
            ValidatePassword = validatePassword;
            PasswordToValidate = passwordToValidate;
            AuthorizedUser = authorizedUser;
            // AppCode is a string here, unlike the Guid? AppCode of LoginUser, so a Guid value
            // must be converted to text before it is passed in.
            AppCode = appCode;
            // CustomInit runs last, after all eighteen assignments, so any body given to it sees
            // and can override the caller's values.
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "IdentityPortalUserGuid")]
        public System.Guid? IdentityPortalUserGuid { get; set; }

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
        [JsonProperty(PropertyName = "MobilePhoneNumber")]
        public string MobilePhoneNumber { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "DateOfBirth")]
        public System.DateTime? DateOfBirth { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "Question1")]
        public string Question1 { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "Answer1")]
        public string Answer1 { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "Question2")]
        public string Question2 { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "Answer2")]
        public string Answer2 { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "Question3")]
        public string Question3 { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "Answer3")]
        public string Answer3 { get; set; }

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
        [JsonProperty(PropertyName = "ValidatePassword")]
        public bool? ValidatePassword { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "PasswordToValidate")]
        public string PasswordToValidate { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "AuthorizedUser")]
        public string AuthorizedUser { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "AppCode")]
        public string AppCode { get; set; }

    }
}

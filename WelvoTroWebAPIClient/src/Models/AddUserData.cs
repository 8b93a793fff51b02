/*
 * Holds the fields of a new portal user as a request body that Newtonsoft.Json writes and reads,
 * each property under the JSON key in its JsonProperty attribute. Those keys match the property
 * names, so renaming a C# property leaves the wire name unchanged, while editing an attribute
 * changes it. Both constructors assign properties and then call the partial CustomInit hook.
 * Nothing in the class checks or compares the values, so Password and ConfirmPassword pass through
 * exactly as given.
 */
namespace WelvoTro.WebAPI.Client.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Used for adding a user to the portal
    /// </summary>
    public partial class AddUserData
    {
        /// <summary>
        /// Initializes a new instance of the AddUserData class.
        /// </summary>
        public AddUserData()
        {
          // CustomInit has no body in this part of the class, and when no other part supplies one
          // the compiler removes the call. Newtonsoft.Json uses this parameterless constructor by
          // default before it fills properties from the JSON keys.
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the AddUserData class.
        /// </summary>
        public AddUserData(string userName = default(string), string firstName = default(string), string lastName = default(string), string email = default(string), string mobilePhoneNumber = default(string), System.DateTime? dateOfBirth = default(System.DateTime?), string question1 = default(string), string answer1 = default(string), string question2 = default(string), string answer2 = default(string), string question3 = default(string), string answer3 = default(string), bool? isKeystoneAccount = default(bool?), bool? isMfaEnabled = default(bool?), string password = default(string), string confirmPassword = default(string), string appCode = default(string))
        {
            // Every argument defaults to null, so new AddUserData(userName: "a", email: "b") sets
            // two properties and leaves the other fifteen null. A call with no arguments binds to
            // the parameterless constructor instead of this one.
            UserName = userName;
            FirstName = firstName;
            LastName = lastName;
            Email = email;
            MobilePhoneNumber = mobilePhoneNumber;
            DateOfBirth = dateOfBirth;
            // The security questions are three flat pairs, not a list. An answer is tied to its
            // question only by the shared number, so Answer2 belongs to Question2.
            Question1 = question1;
            Answer1 = answer1;
            Question2 = question2;
            Answer2 = answer2;
            Question3 = question3;
            Answer3 = answer3;
            IsKeystoneAccount = isKeystoneAccount;
            IsMfaEnabled = isMfaEnabled;
            Password = password;
            ConfirmPassword = confirmPassword;
            // AppCode is a string here, while LoginUser and ServiceRequestPasswordCheck type it as
            // Guid?, so a Guid must be turned into text before it is passed in.
            AppCode = appCode;
            // CustomInit runs after every assignment, so any body given to it sees the caller's
            // values and could overwrite them.
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "UserName")]
        public string UserName { get; set; }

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
        [JsonProperty(PropertyName = "Password")]
        public string Password { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "ConfirmPassword")]
        public string ConfirmPassword { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "AppCode")]
        public string AppCode { get; set; }

    }
}

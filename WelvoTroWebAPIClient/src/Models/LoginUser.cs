namespace WelvoTro.WebAPI.Client.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Used for authenticating a user
    /// </summary>
    public partial class LoginUser
    {
        /// <summary>
        /// Initializes a new instance of the LoginUser class.
        /// </summary>
        public LoginUser()
        {
          // Username, Password and AppCode all start null.
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the LoginUser class.
        /// </summary>
        public LoginUser(string username = default(string), string password = default(string), System.Guid? appCode = default(System.Guid?))
        {
            // The password is stored and serialized exactly as given; nothing here transforms or
            // clears it.
            Username = username;
            Password = password;
            // AppCode is a nullable Guid, so a missing code is sent as null rather than
            // Guid.Empty.
            AppCode = appCode;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "Username")]
        public string Username { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "Password")]
        public string Password { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "AppCode")]
        public System.Guid? AppCode { get; set; }
    }
}

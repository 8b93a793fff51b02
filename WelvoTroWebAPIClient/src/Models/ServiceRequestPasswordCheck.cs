namespace WelvoTro.WebAPI.Client.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Used for requesting a status on password compliance
    /// </summary>
    public partial class ServiceRequestPasswordCheck
    {
        /// <summary>
        /// Initializes a new instance of the ServiceRequestPasswordCheck class.
        /// </summary>
        public ServiceRequestPasswordCheck()
        {
          // Every field starts null.
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the ServiceRequestPasswordCheck class.
        /// </summary>
        public ServiceRequestPasswordCheck(string userPwd = default(string), string userName = default(string), string userFirst = default(string), string userLast = default(string), System.Guid? appCode = default(System.Guid?))
        {
            // The password travels with the user's name and first and last names, which the
            // service uses to set the DoesNotContain flags in PasswordCheckResponse.
            UserPwd = userPwd;
            UserName = userName;
            UserFirst = userFirst;
            UserLast = userLast;
            // AppCode is a nullable Guid here, unlike the string AppCode in AddUserData and
            // UpdateUserData.
            AppCode = appCode;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "UserPwd")]
        public string UserPwd { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "UserName")]
        public string UserName { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "UserFirst")]
        public string UserFirst { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "UserLast")]
        public string UserLast { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "AppCode")]
        public System.Guid? AppCode { get; set; }

    }
}

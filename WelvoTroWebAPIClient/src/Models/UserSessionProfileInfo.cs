using Microsoft.Rest;
using Newtonsoft.Json;
namespace WelvoTro.WebAPI.Client.Models
{
    /// <summary>
    /// Pairs the session returned by a login with the user's profile so both arrive in one
    /// response; its JSON names are camel case, unlike the other models.
    /// </summary>
    public class UserSessionProfileInfo
    {
        /// <summary>
        /// Initializes a new instance of the UserSessionProfileInfo class.
        /// </summary>
        public UserSessionProfileInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the UserSessionProfileInfo class.
        /// </summary>
        public UserSessionProfileInfo(UserSessionInfo userSessionInfo = default(UserSessionInfo), UserProfile userProfile = default(UserProfile))
        {
            // Either part may be left null; Validate checks only the profile.
            this.UserSessionInfo = userSessionInfo;
            this.UserProfile = userProfile;
        }

        /// <summary>
        /// Gets or sets the UserSessionInfo value.
        /// </summary>
        [JsonProperty(PropertyName = "userSessionInfo")]
        public UserSessionInfo UserSessionInfo { get; set; }

        /// <summary>
        /// Gets or sets the UserProfile value.
        /// </summary>
        [JsonProperty(PropertyName = "userProfile")]
        public UserProfile UserProfile { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // A missing profile is allowed and skips validation; only a present profile can raise
            // a ValidationException.
            if (this.UserProfile != null)
            {
                this.UserProfile.Validate();
            }
        }
    }

}

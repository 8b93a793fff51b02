using Microsoft.Rest;
using Newtonsoft.Json;
using System;
namespace WelvoTro.WebAPI.Client.Models
{
    /// <summary>
    /// Defines the values that are returned by Login function.
    /// </summary>
    public class UserSessionInfo
    {
        /// <summary>
        /// Initializes a new instance of the UserSessionInfo class.
        /// </summary>
        public UserSessionInfo()
        {
        }


        /// <summary>
        /// Initializes a new instance of the UserSessionInfo class.
        /// </summary>
        public UserSessionInfo(ServiceResponseSession keystoneSessionInfo = default(ServiceResponseSession), LoginDotNetResponse paLoginSessionInfo = default(LoginDotNetResponse), System.Guid? keystoneIdUserGuid = default(System.Guid?), int? paLoginUserId = default(int?), int? sessionID = default(int?), string message = default(string), int? identityProvider = default(int?), int? responseCode = default(int?))
        {
            // KeystoneSessionInfo and PaLoginSessionInfo hold the raw responses of each identity
            // store; either may be null when that store took no part in the login.
            KeystoneSessionInfo = keystoneSessionInfo;
            PaLoginSessionInfo = paLoginSessionInfo;
            // KeystoneIdUserGuid and PaLoginUserId identify the user in one store or the other,
            // matching the IdentityProvider value.
            KeystoneIdUserGuid = keystoneIdUserGuid;
            PaLoginUserId = paLoginUserId;
            // SessionID is an int here, while CheckLogin receives it as a string and Logout as an
            // Int32, so callers convert between the forms.
            SessionID = sessionID;
            Message = message;
            IdentityProvider = identityProvider;
            // ResponseCode holds a WelvoTroResponseCode value as an int; 0 means OK and -1 means
            // any other error.
            ResponseCode = responseCode;
        }

        /// <summary>
        /// Gets or sets the KeystoneSessionInfo value.
        /// </summary>
        [JsonProperty(PropertyName = "KeystoneSessionInfo")]
        public ServiceResponseSession KeystoneSessionInfo { get; set; }

        /// <summary>
        /// Gets or sets the PaLoginSessionInfo value.
        /// </summary>
        [JsonProperty(PropertyName = "PaLoginSessionInfo")]
        public LoginDotNetResponse PaLoginSessionInfo { get; set; }

        /// <summary>
        /// Gets or sets the KeystoneIdUserGuid value.
        /// </summary>
        [JsonProperty(PropertyName = "KeystoneIdUserGuid")]
        public System.Guid? KeystoneIdUserGuid { get; set; }

        /// <summary>
        /// Gets or sets the PaLoginUserId value.
        /// </summary>
        [JsonProperty(PropertyName = "PaLoginUserId")]
        public int? PaLoginUserId { get; set; }

        /// <summary>
        /// Gets or sets the SessionID value.
        /// </summary>
        [JsonProperty(PropertyName = "SessionID")]
        public int? SessionID { get; set; }

        /// <summary>
        /// Gets or sets the Message value.
        /// </summary>
        [JsonProperty(PropertyName = "Message")]
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the IdentityProvider value.
        /// </summary>
        [JsonProperty(PropertyName = "IdentityProvider")]
        public int? IdentityProvider { get; set; }

        /// <summary>
        /// Gets or sets the ResponseCode value.
        /// </summary>
        [JsonProperty(PropertyName = "ResponseCode")]
        public int? ResponseCode { get; set; }

    }
}

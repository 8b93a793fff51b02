namespace WelvoTro.WebAPI.Client.Models
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    /// <summary>
    /// Used for returning portal session information, used by other services
    /// </summary>
    public partial class ServiceResponseSession
    {
        /// <summary>
        /// Initializes a new instance of the ServiceResponseSession class.
        /// </summary>
        public ServiceResponseSession()
        {
          // DetailedMessages and SessionInfo start null.
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the ServiceResponseSession class.
        /// </summary>
        public ServiceResponseSession(int? responseCode = default(int?), IList<string> detailedMessages = default(IList<string>), IdentityPortalSession sessionInfo = default(IdentityPortalSession))
        {
            // ResponseCode and DetailedMessages share their JSON names with GeneralResponse, so
            // both shapes read status the same way.
            ResponseCode = responseCode;
            DetailedMessages = detailedMessages;
            // SessionInfo may be null, for example when no session is returned, so readers must
            // check it before reading its fields.
            SessionInfo = sessionInfo;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "ResponseCode")]
        public int? ResponseCode { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "DetailedMessages")]
        public IList<string> DetailedMessages { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "SessionInfo")]
        public IdentityPortalSession SessionInfo { get; set; }

    }
}

namespace WelvoTro.WebAPI.Client.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Used for returning portal session information
    /// </summary>
    public partial class IdentityPortalSession
    {
        /// <summary>
        /// Initializes a new instance of the IdentityPortalSession class.
        /// </summary>
        public IdentityPortalSession()
        {
          // Id, the times and the token all start null; nothing sets defaults.
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the IdentityPortalSession class.
        /// </summary>
        public IdentityPortalSession(int? id = default(int?), System.Guid? identityPortalUserGuid = default(System.Guid?), System.DateTime? startTime = default(System.DateTime?), System.DateTime? endTime = default(System.DateTime?), string siteMinderSessionToken = default(string))
        {
            // Id is nullable, so a missing session id cannot be confused with id 0.
            Id = id;
            IdentityPortalUserGuid = identityPortalUserGuid;
            // StartTime and EndTime are independent nullable values; nothing here checks that
            // EndTime comes after StartTime or that both are set.
            StartTime = startTime;
            EndTime = endTime;
            // The session token is kept as an opaque string and sent unchanged.
            SiteMinderSessionToken = siteMinderSessionToken;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "Id")]
        public int? Id { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "IdentityPortalUserGuid")]
        public System.Guid? IdentityPortalUserGuid { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "StartTime")]
        public System.DateTime? StartTime { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "EndTime")]
        public System.DateTime? EndTime { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "SiteMinderSessionToken")]
        public string SiteMinderSessionToken { get; set; }

    }
}

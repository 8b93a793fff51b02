namespace WelvoTro.WebAPI.Client.Models
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    /// <summary>
    /// Used for returning general status
    /// </summary>
    public partial class GeneralResponse
    {
        /// <summary>
        /// Initializes a new instance of the GeneralResponse class.
        /// </summary>
        public GeneralResponse()
        {
          // Every field may be null after deserialization, including ResponseCode, so readers must
          // check HasValue before using it.
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the GeneralResponse class.
        /// </summary>
        public GeneralResponse(int? responseCode = default(int?), IList<string> detailedMessages = default(IList<string>), System.Guid? identityPortalUserGuid = default(System.Guid?), bool? booleanValue = default(bool?), RBMFAError errorValue = default(RBMFAError))
        {
            // A single reply carries status, messages, a user Guid, a bool result and a nested
            // error, and any of these may be absent.
            ResponseCode = responseCode;
            DetailedMessages = detailedMessages;
            IdentityPortalUserGuid = identityPortalUserGuid;
            BooleanValue = booleanValue;
            // ErrorValue is a reference type whose default is null, so a successful reply may
            // carry no error object.
            ErrorValue = errorValue;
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
        [JsonProperty(PropertyName = "IdentityPortalUserGuid")]
        public System.Guid? IdentityPortalUserGuid { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "BooleanValue")]
        public bool? BooleanValue { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "ErrorValue")]
        public RBMFAError ErrorValue { get; set; }

    }
}

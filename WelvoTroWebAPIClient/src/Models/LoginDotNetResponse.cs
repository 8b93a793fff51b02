namespace WelvoTro.WebAPI.Client.Models
{
    using Newtonsoft.Json;
    using System.Linq;

    /// <summary>
    /// Used for returning user login status from the DotNet stored procedure
    /// </summary>
    public partial class LoginDotNetResponse
    {
        /// <summary>
        /// Initializes a new instance of the LoginDotNetResponse class.
        /// </summary>
        public LoginDotNetResponse()
        {
          // Each field stays null until it is assigned or deserialized.
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the LoginDotNetResponse class.
        /// </summary>
        public LoginDotNetResponse(int? responseCode = default(int?), string responseMessage = default(string), string lastName = default(string), string firstName = default(string), string email = default(string), int? sessionID = default(int?), int? userID = default(int?))
        {
            // ResponseCode and ResponseMessage describe the login outcome, and the name and email
            // fields may be null when the login does not succeed.
            ResponseCode = responseCode;
            ResponseMessage = responseMessage;
            LastName = lastName;
            FirstName = firstName;
            Email = email;
            // SessionID and UserID are nullable ints, which lets the service leave them out rather
            // than send 0.
            SessionID = sessionID;
            // The JSON name is "userID" with a lowercase first letter while the property is
            // UserID; the attribute keeps the wire name as it is.
            UserID = userID;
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
        [JsonProperty(PropertyName = "ResponseMessage")]
        public string ResponseMessage { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "LastName")]
        public string LastName { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "FirstName")]
        public string FirstName { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "Email")]
        public string Email { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "SessionID")]
        public int? SessionID { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "userID")]
        public int? UserID { get; set; }

    }
}

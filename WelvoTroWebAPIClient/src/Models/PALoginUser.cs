namespace WelvoTro.WebAPI.Client.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// Used for exporting pre 1.5 rectangle users to .NET
    /// </summary>
    public partial class PALoginUser
    {
        /// <summary>
        /// Initializes a new instance of the PALoginUser class.
        /// </summary>

        public PALoginUser() { }

        /// <summary>
        /// Initializes a new instance of the PALoginUser class.
        /// </summary>
        public PALoginUser(int userId, System.Guid userGuid, string userName, string email = default(string), System.DateTime? lastUpdateDT = default(System.DateTime?))
        {

            // UserId and UserGuid are non-nullable, so when absent from JSON they deserialize to 0
            // and Guid.Empty with no error.
            UserId = userId;
            UserGuid = userGuid;
            UserName = userName;
            Email = email;
            // Unlike the other models, this class has no CustomInit hook, so its constructors run
            // nothing beyond these assignments.
            LastUpdateDT = lastUpdateDT;

        }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "UserId")]
        public int UserId { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "UserGuid")]
        public System.Guid UserGuid { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "UserName")]
        public string UserName { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "Email")]
        public string Email { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "LastUpdateDT")]
        public System.DateTime? LastUpdateDT { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Only UserName is checked; an Email or LastUpdateDT that is null passes validation,
            // and so does an empty UserName.
            if (UserName == null)
            {
                // ValidationException comes from Microsoft.Rest, and this throw names the property
                // that failed.
                throw new ValidationException(ValidationRules.CannotBeNull, "UserName");
            }

        }
    }
}

namespace WelvoTro.WebAPI.Client.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Used for returning password selection status
    /// </summary>
    public partial class PasswordCheckResponse
    {
        /// <summary>
        /// Initializes a new instance of the PasswordCheckResponse class.
        /// </summary>
        public PasswordCheckResponse()
        {
          // Every check result starts null.
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the PasswordCheckResponse class.
        /// </summary>
        public PasswordCheckResponse(int? strength = default(int?), bool? correctLength = default(bool?), bool? containNumber = default(bool?), bool? containUpperCaseLetter = default(bool?), bool? containLowerCaseLetter = default(bool?), bool? containSpecialCharacter = default(bool?), bool? doesNotContainUsername = default(bool?), bool? doesNotContainLastname = default(bool?), bool? doesNotContainFirstname = default(bool?))
        {
            // Strength is a nullable int with no range enforced here.
            Strength = strength;
            // Each flag is a nullable bool, so null means the check was not reported, which
            // differs from false, meaning it failed.
            CorrectLength = correctLength;
            ContainNumber = containNumber;
            ContainUpperCaseLetter = containUpperCaseLetter;
            ContainLowerCaseLetter = containLowerCaseLetter;
            ContainSpecialCharacter = containSpecialCharacter;
            // These three flags are positive when the password does not contain the name, so true
            // is the passing state, matching the Contain flags above.
            DoesNotContainUsername = doesNotContainUsername;
            DoesNotContainLastname = doesNotContainLastname;
            DoesNotContainFirstname = doesNotContainFirstname;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "Strength")]
        public int? Strength { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "CorrectLength")]
        public bool? CorrectLength { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "ContainNumber")]
        public bool? ContainNumber { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "ContainUpperCaseLetter")]
        public bool? ContainUpperCaseLetter { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "ContainLowerCaseLetter")]
        public bool? ContainLowerCaseLetter { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "ContainSpecialCharacter")]
        public bool? ContainSpecialCharacter { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "DoesNotContainUsername")]
        public bool? DoesNotContainUsername { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "DoesNotContainLastname")]
        public bool? DoesNotContainLastname { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "DoesNotContainFirstname")]
        public bool? DoesNotContainFirstname { get; set; }

    }
}

namespace WelvoTro.WebAPI.Client.Models
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    /// <summary>
    /// Used for exporting security questions and answers
    /// </summary>
    public partial class RBMFASecurityQuestionsAnswer
    {
        /// <summary>
        /// Initializes a new instance of the RBMFASecurityQuestionsAnswer class.
        /// </summary>
        public RBMFASecurityQuestionsAnswer()
        {
          // SecurityQuestions stays null until it is set, and it is not an empty list.
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the RBMFASecurityQuestionsAnswer class.
        /// </summary>
        public RBMFASecurityQuestionsAnswer(IList<RBMFASecurityQuestion> securityQuestions = default(IList<RBMFASecurityQuestion>), RBMFAError errorValue = default(RBMFAError), int? responseCode = default(int?))
        {
            // The list is stored by reference, not copied.
            SecurityQuestions = securityQuestions;
            // The reply can carry questions, an error and a code together; readers should check
            // ErrorValue and ResponseCode before using the list.
            ErrorValue = errorValue;
            ResponseCode = responseCode;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "SecurityQuestions")]
        public IList<RBMFASecurityQuestion> SecurityQuestions { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "ErrorValue")]
        public RBMFAError ErrorValue { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "ResponseCode")]
        public int? ResponseCode { get; set; }

    }
}

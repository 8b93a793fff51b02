namespace WelvoTro.WebAPI.Client.Models
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    /// <summary>
    /// Used for returning Experian questions and choices
    /// </summary>
    public partial class ExperianQuestionAnswer
    {
        /// <summary>
        /// Initializes a new instance of the ExperianQuestionAnswer class.
        /// </summary>
        public ExperianQuestionAnswer()
        {
          // Questions and Answers both start null after this constructor.
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the ExperianQuestionAnswer class.
        /// </summary>
        public ExperianQuestionAnswer(System.Guid? keystoneLoginGuid = default(System.Guid?), string sessionId = default(string), IList<ExperianQuestion> questions = default(IList<ExperianQuestion>), IList<int?> answers = default(IList<int?>))
        {
            // The JSON name for this property is lower camel case "keystoneLoginGuid", unlike the
            // other names; renaming it would break the wire format.
            KeystoneLoginGuid = keystoneLoginGuid;
            SessionId = sessionId;
            Questions = questions;
            // Answers holds nullable ints, so an unanswered entry can be sent as null; the service
            // reads each entry alongside the question at the same position.
            Answers = answers;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "keystoneLoginGuid")]
        public System.Guid? KeystoneLoginGuid { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "SessionId")]
        public string SessionId { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "Questions")]
        public IList<ExperianQuestion> Questions { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "Answers")]
        public IList<int?> Answers { get; set; }

    }
}

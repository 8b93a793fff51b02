namespace WelvoTro.WebAPI.Client.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Used for exporting security questions and answers
    /// </summary>
    public partial class RBMFASecurityQuestion
    {
        /// <summary>
        /// Initializes a new instance of the RBMFASecurityQuestion class.
        /// </summary>
        public RBMFASecurityQuestion()
        {
          // QuestionId, Question and Answer all start null.
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the RBMFASecurityQuestion class.
        /// </summary>
        public RBMFASecurityQuestion(string questionId = default(string), string question = default(string), string answer = default(string))
        {
            // QuestionId is a string, not a number, so ids are compared as text.
            QuestionId = questionId;
            Question = question;
            // The answer is held in plain text on this object and in its JSON.
            Answer = answer;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "QuestionId")]
        public string QuestionId { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "Question")]
        public string Question { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "Answer")]
        public string Answer { get; set; }

    }
}

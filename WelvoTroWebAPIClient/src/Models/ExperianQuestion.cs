namespace WelvoTro.WebAPI.Client.Models
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    /// <summary>
    /// Used for returning an Experian question
    /// </summary>
    public partial class ExperianQuestion
    {
        /// <summary>
        /// Initializes a new instance of the ExperianQuestion class.
        /// </summary>
        public ExperianQuestion()
        {
          // With no CustomInit body, QuestionChoices stays null, so readers must handle a null
          // list as well as an empty one.
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the ExperianQuestion class.
        /// </summary>
        public ExperianQuestion(string questionText = default(string), IList<string> questionChoices = default(IList<string>))
        {
            // The list is stored by reference, so later changes to the caller's list show up in
            // this object.
            QuestionText = questionText;
            QuestionChoices = questionChoices;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "QuestionText")]
        public string QuestionText { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "QuestionChoices")]
        public IList<string> QuestionChoices { get; set; }

    }
}

namespace WelvoTro.WebAPI.Client.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Used for transferring a Callvalidate error
    /// </summary>
    public partial class RBMFAError
    {
        /// <summary>
        /// Initializes a new instance of the RBMFAError class.
        /// </summary>
        public RBMFAError()
        {
          // Codes and message start null.
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the RBMFAError class.
        /// </summary>
        public RBMFAError(int? responseCode = default(int?), int? reasonCode = default(int?), string message = default(string), string transactionId = default(string))
        {
            // ResponseCode and ReasonCode are separate nullable codes; either may be present
            // without the other.
            ResponseCode = responseCode;
            ReasonCode = reasonCode;
            Message = message;
            // TransactionId is a string, kept unchanged so it can be matched with the provider's
            // records.
            TransactionId = transactionId;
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
        [JsonProperty(PropertyName = "ReasonCode")]
        public int? ReasonCode { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "Message")]
        public string Message { get; set; }

        /// <summary>
        /// </summary>
        [JsonProperty(PropertyName = "TransactionId")]
        public string TransactionId { get; set; }
    }
}

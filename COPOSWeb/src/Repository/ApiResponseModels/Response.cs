/*
 * Base API result carrying a success flag and an optional message.
 */
namespace COPOSWeb.Repository.ApiResponseModels
{
    public class Response
    {
        public bool Success { get; set; }
        public string? Message { get; set; }
    }
}

/*
 * The result of an access request: a sent flag plus a message.
 */
namespace COPOSWeb.Repository.ViewModel.RequestSystemAccess
{
    public class RequestSystemAccessResponseViewModel
    {
        public bool AccessRequestSent { get; set; }
        public string Message { get; set; }
    }
}

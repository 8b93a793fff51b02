/*
 * One changed item in a send-back report, with old and new values as strings.
 */
namespace COPOSWeb.Repository.ViewModel.Override
{
    public class SendBackReportChangeViewModel
    {
        public string ItemName { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
    }
}

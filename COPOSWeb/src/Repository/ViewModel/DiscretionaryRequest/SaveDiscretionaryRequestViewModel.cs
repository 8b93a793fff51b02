/*
 * Returns a save result: the request id, a Valid flag with its error messages, and the request and
 * budget view models.
 */
namespace COPOSWeb.Repository.ViewModel.DiscretionaryRequest
{
    public class SaveDiscretionaryRequestViewModel
    {
        public int DiscretionaryRequestId { get; set; }
        public bool Valid { get; set; }
        public List<string> ErrorMessages { get; set; }
        public DiscretionaryRequestViewModel DiscretionaryRequestViewModel { get; set; }
        public WapBudgetViewModel WapBudgetViewModel { get; set; }
    }
}

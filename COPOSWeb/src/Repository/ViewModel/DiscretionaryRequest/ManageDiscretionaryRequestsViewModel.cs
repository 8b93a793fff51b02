/*
 * Lists discretionary requests for management, with flags for adding new ones, read-only mode and
 * system admin access.
 */
namespace COPOSWeb.Repository.ViewModel.DiscretionaryRequest
{
    public class ManageDiscretionaryRequestsViewModel
    {
        public List<DiscretionaryRequestViewModel> DiscretionaryRequestViewModels { get; set; }
        public bool CanAddNewDiscretionaryRequests { get; set; }
        public bool Readonly { get; set; }
        public bool LoggedInUserIsSystemAdmin { get; set; }
        public string ReportName { get; set; }
    }
}

/*
 * Groups discretionary requests for review into four lists: submitted, processed, in progress and
 * deleted. All four use the same view model, so a request can move between lists without
 * conversion.
 */
using COPOSWeb.Repository.DTO;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.DiscretionaryRequest
{
    public class ReviewDiscretionaryRequestsViewModel
    {
        public List<DiscretionaryRequestViewModel> SubmittedDiscretionaryRequests { get; set; }
        public List<DiscretionaryRequestViewModel> ProcessedDiscretionaryRequests { get; set; }
        public List<DiscretionaryRequestViewModel> InProgressDiscretionaryRequests { get; set; }
        public List<DiscretionaryRequestViewModel> DeletedDiscretionaryRequests { get; set; }
    }
}

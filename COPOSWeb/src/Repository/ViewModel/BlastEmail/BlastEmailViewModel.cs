/*
 * Supplies the work types, the recipient types and the logged-in user's email; each recipient type
 * carries its own list of work type ids.
 */
using System.Collections.Generic;
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel.BlastEmail
{
    public class BlastEmailViewModel
    {
        public List<WorkTypeDTO> WorkTypes { get; set; }
        public List<BlastEmailRecipientTypeViewModel> RecipientTypes { get; set; }
        public string LoggedInUserEmail { get; set; }
    }

    public class BlastEmailRecipientTypeViewModel
    {
        public int RecipientTypeId { get; set; }
        public string Name { get; set; }
        public List<int> WorkTypeIds { get; set; }
    }
}

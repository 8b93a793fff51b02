/*
 * Wraps the list of banner messages for management; the list is null until set.
 */
using System.Collections.Generic;
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel.BannerMessage
{
    public class BannerMessageManagementViewModel
    {
        public List<BannerMessageDTO> Messages { get; set; }
    }
}

/*
 * Wraps a single board member record for a details view.
 */
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel.BoardManagement
{
    public class BoardMemberDetailsViewModel
    {
        public BoardMemberDTO BoardMember { get; set; }
    }
}

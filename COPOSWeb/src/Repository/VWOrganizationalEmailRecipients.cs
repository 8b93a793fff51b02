/*
 * Recipient row with an email, a user id and the Csbg and Wap flags, plus an AgencyId that ties
 * the address to one agency.
 */
using COPOSWeb.Enums;

namespace COPOSWeb.Repository
{
    public class VWOrganizationalEmailRecipients
    {
        private readonly COPOSWebContext _context;
        
        public VWOrganizationalEmailRecipients(COPOSWebContext context)
        {
            _context = context;
        }

        public string Email { get; set; }
        public int AgencyId { get; set; }
        public int UserId { get; set; }
        public bool IsCsbgUser { get; set; }
        public bool IsWapUser { get; set; }
    }
}

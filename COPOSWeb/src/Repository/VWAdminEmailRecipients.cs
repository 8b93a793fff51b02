/*
 * Recipient row pairing an email address with a user id and two flags that mark the user as a Csbg
 * user, a Wap user, or both.
 */
using COPOSWeb.Enums;

namespace COPOSWeb.Repository
{
    public class VWAdminEmailRecipients
    {
        private readonly COPOSWebContext _context;
        
        public VWAdminEmailRecipients(COPOSWebContext context)
        {
            _context = context;
        }

        public string Email { get; set; }
        public int UserId { get; set; }
        public bool IsCsbgUser { get; set; }
        public bool IsWapUser { get; set; }
    }
}

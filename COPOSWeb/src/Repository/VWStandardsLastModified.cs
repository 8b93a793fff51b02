/*
 * Row recording when a user last modified a standard for an agency. Its id property is spelled
 * AgencyID, unlike AgencyId on the other rows.
 */
namespace COPOSWeb.Repository
{

    public class VWStandardsLastModified
    {
        private readonly COPOSWebContext _context;

        public VWStandardsLastModified(COPOSWebContext context) {
            _context = context; 
        }

        public int UserId { get; set; }
        public int StandardId { get; set; }
        public int AgencyID { get; set; }
        public DateTime LastModified { get; set; }
        
    }
}

/*
 * Free text stored per agency and standard, with navigations to both.
 */
namespace COPOSWeb.Repository
{
    public class OsDocTypeOther
    {
        public int StandardId { get; set; }
        public int AgencyId { get; set; }
        public string OtherText { get; set; }

        public virtual Agency Agency { get; set; }
        public virtual OsStandard Standard { get; set; }
    }
}

/*
 * Links an agency to a county, optionally limited to one work type, with navigation to both
 * records.
 */
#nullable disable

namespace COPOSWeb.Repository
{
    public class AgencyCounty
    {
        public int AgencyId { get; set; }
        public int CountyId { get; set; }
        public int? WorkTypeId { get; set; }

        public virtual Agency Agency { get; set; }
        public virtual County County { get; set; }
    }
}

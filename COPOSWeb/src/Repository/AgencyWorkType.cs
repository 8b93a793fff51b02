/*
 * Links an agency to one work type id, the kind of id Agency.GetShortName takes.
 */
#nullable disable

namespace COPOSWeb.Repository
{
    public class AgencyWorkType
    {
        public int Id { get; set; }
        public int AgencyId { get; set; }
        public int WorkTypeId { get; set; }

        public virtual Agency Agency { get; set; }
    }
}

/*
 * A county with its id and name; its agency links start as an empty set.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository;

public partial class County
{
    public int CountyId { get; set; }

    public string? CountyName { get; set; }

    public virtual ICollection<AgencyCounty> AgencyCounties { get; set; } = new HashSet<AgencyCounty>();
}

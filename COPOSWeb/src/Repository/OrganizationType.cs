/*
 * Lookup of organization types, with the text kept in OrganizationType1. The constructor starts
 * the Agencies collection empty.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository
{
	public partial class OrganizationType
	{

		public OrganizationType()
		{
			Agencies = new HashSet<Agency>();
		}

		public int Id { get; set; }

		public string OrganizationType1 { get; set; }

		public virtual ICollection<Agency> Agencies { get; set; }
	}
}

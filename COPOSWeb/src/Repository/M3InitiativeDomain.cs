/*
 * Lookup of initiative domains by DomainId. The constructor starts the linked M3CommunityDomain
 * collection empty.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository
{
	public partial class M3InitiativeDomain
	{

		public M3InitiativeDomain()
		{
			M3CommunityDomains = new HashSet<M3CommunityDomain>();
		}

		public int DomainId { get; set; }

		public string DomainName { get; set; }

		public virtual ICollection<M3CommunityDomain> M3CommunityDomains { get; set; }
	}
}

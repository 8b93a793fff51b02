/*
 * Lookup of partner types keyed by PartnershipId, with long and short display text.
 * M3CommunityPartner rows point here through their PartnerType value.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository
{
	public partial class M3InitiativePartnerType
	{

		public M3InitiativePartnerType()
		{
			M3CommunityPartners = new HashSet<M3CommunityPartner>();
		}

		public int PartnershipId { get; set; }

		public string PartnershipType { get; set; }

		public string ShortText { get; set; }

		public virtual ICollection<M3CommunityPartner> M3CommunityPartners { get; set; }
	}
}

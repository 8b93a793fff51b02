/*
 * Records the partnership type chosen for an initiative, agency and report, resolved through
 * M3InitiativePartnershipType. It is obsolete, matched by PartnershipTypeId on M3CommunityDetail.
 */
using System;

namespace COPOSWeb.Repository
{
	[Obsolete("Use M3CommunityDetails")]
	public partial class M3CommunityPartnership
	{

		public int InitiativeId { get; set; }

		public int ReportId { get; set; }

		public int AgencyId { get; set; }

		public int PartnershipTypeId { get; set; }

		public virtual Agency Agency { get; set; }

		public virtual M3CommunityLevelInitiative Initiative { get; set; }

		public virtual M3InitiativePartnershipType PartnershipType { get; set; }

		public virtual Report Report { get; set; }
	}
}

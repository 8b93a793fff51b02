/*
 * Records the status chosen for an initiative, agency and report, resolved through
 * M3InitiativeStatus. It is obsolete, and M3CommunityDetail holds a nullable StatusId in its
 * place.
 */
using System;

namespace COPOSWeb.Repository
{
	[Obsolete("Use M3CommunityDetails")]
	public partial class M3CommunityStatus
	{

		public int InitiativeId { get; set; }

		public int AgencyId { get; set; }

		public int ReportId { get; set; }

		public int StatusId { get; set; }

		public virtual Agency Agency { get; set; }

		public virtual M3CommunityLevelInitiative Initiative { get; set; }

		public virtual Report Report { get; set; }

		public virtual M3InitiativeStatus Status { get; set; }
	}
}

/*
 * Records the progress level chosen for an initiative, agency and report, resolved through
 * M3InitiativeProgress. It is obsolete, and M3CommunityDetail holds a nullable ProgressId instead.
 */
using System;

namespace COPOSWeb.Repository
{
	[Obsolete("Use M3CommunityDetails")]
	public partial class M3CommunityProgress
	{

		public int InitiativeId { get; set; }

		public int ReportId { get; set; }

		public int ProgressId { get; set; }

		public int AgencyId { get; set; }

		public virtual Agency Agency { get; set; }

		public virtual M3CommunityLevelInitiative Initiative { get; set; }

		public virtual M3InitiativeProgress Progress { get; set; }

		public virtual Report Report { get; set; }
	}
}

/*
 * Pairs an initiative with a report and holds no other data. It is obsolete in favor of
 * M3CommunityDetails.
 */
using System;

namespace COPOSWeb.Repository
{
	[Obsolete("Use M3CommunityDetails")]
	public partial class M3InitiativeReportYear
	{

		public int InitiativeId { get; set; }

		public int ReportId { get; set; }

		public virtual M3CommunityLevelInitiative Initiative { get; set; }

		public virtual Report Report { get; set; }
	}
}

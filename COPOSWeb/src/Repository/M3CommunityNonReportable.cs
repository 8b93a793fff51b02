/*
 * Flags an initiative as non-reportable for one report using an int, unlike the nullable bool
 * NonReportable on M3CommunityDetail. It is obsolete.
 */
using System;

namespace COPOSWeb.Repository
{
	[Obsolete("Use M3CommunityDetails")]
	public partial class M3CommunityNonReportable
	{

		public int InitiativeId { get; set; }

		public int ReportId { get; set; }

		public int NonReportable { get; set; }

		public virtual M3CommunityLevelInitiative Initiative { get; set; }

		public virtual Report Report { get; set; }
	}
}

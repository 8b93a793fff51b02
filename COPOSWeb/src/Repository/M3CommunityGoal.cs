/*
 * Keeps an agency's goal text for an initiative in one report. It is obsolete, and
 * M3CommunityDetail carries a Goal string in its place.
 */
using System;

namespace COPOSWeb.Repository
{
	[Obsolete("Use M3CommunityDetails")]
	public partial class M3CommunityGoal
	{

		public int InitiativeId { get; set; }

		public int AgencyId { get; set; }

		public string GoalText { get; set; }

		public int ReportId { get; set; }

		public virtual Agency Agency { get; set; }

		public virtual M3CommunityLevelInitiative Initiative { get; set; }

		public virtual Report Report { get; set; }
	}
}

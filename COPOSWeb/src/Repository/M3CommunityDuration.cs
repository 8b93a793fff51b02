/*
 * Stores an agency's duration choice and narrative for an initiative in one report. DurationId is
 * nullable, so a narrative can exist without a chosen duration. The type is obsolete in favor of
 * M3CommunityDetails.
 */
using System;

namespace COPOSWeb.Repository
{
	[Obsolete("Use M3CommunityDetails")]
	public partial class M3CommunityDuration
	{

		public int InitiativeId { get; set; }

		public int AgencyId { get; set; }

		public int? DurationId { get; set; }

		public string DurationNarrative { get; set; }

		public int ReportId { get; set; }

		public virtual Agency Agency { get; set; }

		public virtual M3InitiativeDuration Duration { get; set; }

		public virtual M3CommunityLevelInitiative Initiative { get; set; }

		public virtual Report Report { get; set; }
	}
}

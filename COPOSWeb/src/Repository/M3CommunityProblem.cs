/*
 * Keeps an agency's problem text for an initiative in one report. It is obsolete, with a Problem
 * string on M3CommunityDetail in its place.
 */
using System;

namespace COPOSWeb.Repository
{
	[Obsolete("Use M3CommunityDetails")]
	public partial class M3CommunityProblem
	{

		public int InitiativeId { get; set; }

		public int AgencyId { get; set; }

		public string ProblemText { get; set; }

		public int ReportId { get; set; }

		public virtual Agency Agency { get; set; }

		public virtual M3CommunityLevelInitiative Initiative { get; set; }

		public virtual Report Report { get; set; }
	}
}

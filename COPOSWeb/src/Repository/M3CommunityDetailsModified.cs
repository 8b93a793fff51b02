/*
 * Records, per initiative and report, the user who modified it, when, and a Completed value stored
 * as an int. It is marked obsolete in favor of M3CommunityDetails.
 */
using System;

namespace COPOSWeb.Repository
{

	[Obsolete("Use M3CommunityDetails")]
	public partial class M3CommunityDetailsModified
	{

		public int InitiativeId { get; set; }

		public int ReportId { get; set; }

		public int UserId { get; set; }

		public DateTime Date { get; set; }

		public int Completed { get; set; }

		public virtual M3CommunityLevelInitiative Initiative { get; set; }

		public virtual Report Report { get; set; }

		public virtual User User { get; set; }
	}
}

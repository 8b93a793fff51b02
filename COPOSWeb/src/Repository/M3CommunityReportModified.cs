/*
 * Records which user modified an initiative's report data and when, keyed by initiative and
 * report. Valid is stored as an int.
 */
using System;

namespace COPOSWeb.Repository
{
	public partial class M3CommunityReportModified
	{

		public int InitiativeId { get; set; }

		public int ReportId { get; set; }

		public int UserId { get; set; }

		public DateTime Date { get; set; }

		public int Valid { get; set; }

		public virtual M3CommunityLevelInitiative Initiative { get; set; }

		public virtual Report Report { get; set; }

		public virtual User User { get; set; }
	}
}

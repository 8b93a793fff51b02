/*
 * Keeps an agency's partnership narrative for an initiative in one report. It is obsolete, and
 * M3CommunityDetail has a PartnerNarrative string of the same name.
 */
using System;

namespace COPOSWeb.Repository
{
	[Obsolete("Use M3CommunityDetails")]
	public partial class M3CommunityPartnerNarrative
	{

		public int InitiativeId { get; set; }

		public int AgencyId { get; set; }

		public int ReportId { get; set; }

		public string PartnerNarrative { get; set; }

		public virtual Agency Agency { get; set; }

		public virtual M3CommunityLevelInitiative Initiative { get; set; }

		public virtual Report Report { get; set; }
	}
}

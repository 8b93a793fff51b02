/*
 * Links an initiative, agency and report to one chosen domain. A navigation property sits beside
 * each id for loading the related record.
 */
namespace COPOSWeb.Repository
{
	public partial class M3CommunityDomain
	{

		public int InitiativeId { get; set; }

		public int AgencyId { get; set; }

		public int DomainId { get; set; }

		public int ReportId { get; set; }

		public virtual Agency Agency { get; set; }

		public virtual M3InitiativeDomain Domain { get; set; }

		public virtual M3CommunityLevelInitiative Initiative { get; set; }

		public virtual Report Report { get; set; }
	}
}

/*
 * Lists partner names as free text for an initiative, agency and report under one partner type.
 * PartnerType loads an M3InitiativePartnerType through PartnerTypeNavigation.
 */
namespace COPOSWeb.Repository
{
	public partial class M3CommunityPartner
	{

		public int AgencyId { get; set; }

		public int InitiativeId { get; set; }

		public int PartnerType { get; set; }

		public string Partners { get; set; }

		public int ReportId { get; set; }

		public virtual Agency Agency { get; set; }

		public virtual M3CommunityLevelInitiative Initiative { get; set; }

		public virtual M3InitiativePartnerType PartnerTypeNavigation { get; set; }

		public virtual Report Report { get; set; }
	}
}

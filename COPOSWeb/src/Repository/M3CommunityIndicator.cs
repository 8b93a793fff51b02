/*
 * Records one indicator chosen for an initiative, agency and report, with a nullable HasReport
 * integer and free OtherText. The Indicator navigation resolves IndicatorId to an
 * M3InitiativeIndicator.
 */
namespace COPOSWeb.Repository
{
	public partial class M3CommunityIndicator
	{

		public int InitiativeId { get; set; }

		public int AgencyId { get; set; }

		public int ReportId { get; set; }

		public int IndicatorId { get; set; }

		public int? HasReport { get; set; }

		public string OtherText { get; set; }

		public virtual Agency Agency { get; set; }

		public virtual M3InitiativeIndicator Indicator { get; set; }

		public virtual M3CommunityLevelInitiative Initiative { get; set; }

		public virtual Report Report { get; set; }
	}
}

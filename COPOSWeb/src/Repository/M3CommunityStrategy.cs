/*
 * Marks one strategy as selected for an initiative, agency and report, with OtherText for free
 * wording. The Strategy navigation resolves StrategyId to an M3InitiativeStrategy.
 */
namespace COPOSWeb.Repository
{
	public partial class M3CommunityStrategy
	{

		public int InitiativeId { get; set; }

		public int AgencyId { get; set; }

		public int StrategyId { get; set; }

		public int ReportId { get; set; }

		public string OtherText { get; set; }

		public virtual Agency Agency { get; set; }

		public virtual M3CommunityLevelInitiative Initiative { get; set; }

		public virtual Report Report { get; set; }

		public virtual M3InitiativeStrategy Strategy { get; set; }
	}
}

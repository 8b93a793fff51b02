/*
 * Holds free-text comments an agency writes on an initiative for one report, grouped by strategy
 * type. StrategyId loads an M3StrategyType through the Strategy navigation.
 */
namespace COPOSWeb.Repository
{
	public partial class M3CommunityGeneralComment
	{

		public int InitiativeId { get; set; }

		public int AgencyId { get; set; }

		public int ReportId { get; set; }

		public int StrategyId { get; set; }

		public string CommentsText { get; set; }

		public virtual Agency Agency { get; set; }

		public virtual M3CommunityLevelInitiative Initiative { get; set; }

		public virtual Report Report { get; set; }

		public virtual M3StrategyType Strategy { get; set; }
	}
}

/*
 * Maps a strategy to its XML tag name for a report, plus a second tag name in OtherTextTagName.
 */
namespace COPOSWeb.Repository
{
	public partial class M3StrategyExport
	{

		public int StrategyId { get; set; }

		public int ReportId { get; set; }

		public string XmltagName { get; set; }

		public string OtherTextTagName { get; set; }

		public virtual Report Report { get; set; }

		public virtual M3InitiativeStrategy Strategy { get; set; }
	}
}

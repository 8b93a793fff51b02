/*
 * Defines one strategy an initiative can pick, grouped under a strategy type, with a nullable
 * Order and an IsOtherStrategy flag. Its collections hold the per-report selections and the export
 * tag mappings for each report.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository
{
	public partial class M3InitiativeStrategy
	{

		public M3InitiativeStrategy()
		{
			M3CommunityStrategies = new HashSet<M3CommunityStrategy>();
			M3StrategyExports = new HashSet<M3StrategyExport>();
		}

		public int StrategyId { get; set; }

		public string StrategyText { get; set; }

		public int StrategyType { get; set; }

		public string ShortText { get; set; }

		public bool? IsOtherStrategy { get; set; }

		public int? Order { get; set; }

		public virtual M3StrategyType StrategyTypeNavigation { get; set; }

		public virtual ICollection<M3CommunityStrategy> M3CommunityStrategies { get; set; }

		public virtual ICollection<M3StrategyExport> M3StrategyExports { get; set; }
	}
}

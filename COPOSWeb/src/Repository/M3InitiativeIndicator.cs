/*
 * Defines one indicator an initiative can report on, grouped under a strategy type, with display
 * texts, flags and an optional order. Its collections gather the per-report selections, answers
 * and notes that reference it. They also gather the export tag mappings used for each report.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository
{
	public partial class M3InitiativeIndicator
	{

		public M3InitiativeIndicator()
		{
			M3CommunityIndicatorAnswers = new HashSet<M3CommunityIndicatorAnswer>();
			M3CommunityIndicatorNotes = new HashSet<M3CommunityIndicatorNote>();
			M3CommunityIndicators = new HashSet<M3CommunityIndicator>();
			M3InitiativeIndicatorExports = new HashSet<M3InitiativeIndicatorExport>();
		}

		public int IndicatorId { get; set; }

		public string IndicatorText { get; set; }

		public int Rate { get; set; }

		/// <summary>
		/// Holds the M3StrategyType id that StrategyTypeNavigation loads.
		/// </summary>
		public int StrategyType { get; set; }

		public string ShortText { get; set; }

		public bool? RequiresLivingWageDefinition { get; set; }

		public bool? IsOtherIndicator { get; set; }

		public int? Order { get; set; }

		public virtual M3StrategyType StrategyTypeNavigation { get; set; }

		public virtual ICollection<M3CommunityIndicatorAnswer> M3CommunityIndicatorAnswers { get; set; }

		public virtual ICollection<M3CommunityIndicatorNote> M3CommunityIndicatorNotes { get; set; }

		public virtual ICollection<M3CommunityIndicator> M3CommunityIndicators { get; set; }

		public virtual ICollection<M3InitiativeIndicatorExport> M3InitiativeIndicatorExports { get; set; }
	}
}

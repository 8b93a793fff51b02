/*
 * Groups strategies, indicators and general comments under a named strategy type. Each type can be
 * tied to a domain through a nullable DomainId and ordered by a nullable Order. The constructor
 * starts all three collections empty, so each can be filled or enumerated at once.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository
{
	public partial class M3StrategyType
	{

		public M3StrategyType()
		{
			M3CommunityGeneralComments = new HashSet<M3CommunityGeneralComment>();
			M3InitiativeIndicators = new HashSet<M3InitiativeIndicator>();
			M3InitiativeStrategies = new HashSet<M3InitiativeStrategy>();
		}

		public int StrategyTypeId { get; set; }

		public string StrategyType { get; set; }

		public int? DomainId { get; set; }

		public int? Order { get; set; }

		public string ShortText { get; set; }

		public virtual ICollection<M3CommunityGeneralComment> M3CommunityGeneralComments { get; set; }

		public virtual ICollection<M3InitiativeIndicator> M3InitiativeIndicators { get; set; }

		public virtual ICollection<M3InitiativeStrategy> M3InitiativeStrategies { get; set; }
	}
}

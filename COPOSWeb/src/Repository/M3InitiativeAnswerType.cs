/*
 * Lookup of indicator answer types. GetInitiativeAnswer casts an InitiativeAnswerType enum value
 * to int and compares it against this AnswerTypeId.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository
{
	public partial class M3InitiativeAnswerType
	{

		public M3InitiativeAnswerType()
		{
			M3CommunityIndicatorAnswers = new HashSet<M3CommunityIndicatorAnswer>();
		}

		public int AnswerTypeId { get; set; }

		public string AnswerTypeText { get; set; }

		public virtual ICollection<M3CommunityIndicatorAnswer> M3CommunityIndicatorAnswers { get; set; }
	}
}

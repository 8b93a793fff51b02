/*
 * Stores one answer string per indicator and answer type for an initiative, agency and report.
 * M3CommunityLevelInitiative.GetInitiativeAnswer finds rows by IndicatorId and AnswerTypeId, and
 * it throws if a list holds two rows that match both.
 */
namespace COPOSWeb.Repository
{
	public partial class M3CommunityIndicatorAnswer
	{

		public int InitiativeId { get; set; }

		public int AgencyId { get; set; }

		public int ReportId { get; set; }

		public int IndicatorId { get; set; }

		public int AnswerTypeId { get; set; }

		public string Answer { get; set; }

		public virtual Agency Agency { get; set; }

		public virtual M3InitiativeAnswerType AnswerType { get; set; }

		public virtual M3InitiativeIndicator Indicator { get; set; }

		public virtual M3CommunityLevelInitiative Initiative { get; set; }

		public virtual Report Report { get; set; }
	}
}

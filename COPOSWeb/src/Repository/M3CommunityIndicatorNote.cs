/*
 * Holds a note on one indicator for an initiative, agency and report. GetInitiativeNote matches
 * these rows by IndicatorId only and turns a null NoteText into an empty string.
 */
namespace COPOSWeb.Repository
{
	public partial class M3CommunityIndicatorNote
	{

		public int InitiativeId { get; set; }

		public int IndicatorId { get; set; }

		public int AgencyId { get; set; }

		public int ReportId { get; set; }

		public string NoteText { get; set; }

		public virtual Agency Agency { get; set; }

		public virtual M3InitiativeIndicator Indicator { get; set; }

		public virtual M3CommunityLevelInitiative Initiative { get; set; }

		public virtual Report Report { get; set; }
	}
}

/*
 * Holds one initiative's answers for one report in a single row. Alongside the keys and
 * navigations for initiative, report and last editor, it keeps flags, lookup ids and free-text
 * narratives. Every one of these answer fields is nullable, so an item left unanswered can stay
 * null.
 */
using System;

namespace COPOSWeb.Repository
{
	public partial class M3CommunityDetail
	{

		public int Id { get; set; }

		public int InitiativeId { get; set; }

		public virtual M3CommunityLevelInitiative Initiative { get; set; }

		public int ReportId { get; set; }

		public virtual Report Report { get; set; }

		/// <summary>
		/// Null when no editing user is recorded. It pairs with the User navigation below.
		/// </summary>
		public int? LastModifiedUserId { get; set; }

		public virtual User User { get; set; }

		public DateTime? LastModifiedDate { get; set; }

		public bool? Completed { get; set; }

		public bool? IncludesCsbgFunds { get; set; }

		public bool? IncludesCaresFunds { get; set; }

		public bool? IncludesDisasterSupplementalFunds { get; set; }

		public int? CommunityId { get; set; }

		public string CommunityOtherText { get; set; }

		public int? DurationId { get; set; }

		public string DurationNarrative { get; set; }

		public string Goal { get; set; }

		public string Impact { get; set; }

		public string Lesson { get; set; }

		public bool? NonReportable { get; set; }

		public int? PartnershipTypeId { get; set; }

		public string PartnerNarrative { get; set; }

		public string Problem { get; set; }

		public int? ProgressId { get; set; }

		public int? StatusId { get; set; }
	}
}

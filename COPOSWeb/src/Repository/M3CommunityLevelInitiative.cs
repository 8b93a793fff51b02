/*
 * Models a community-level initiative owned by an agency, with collections of every per-report
 * record that points back to it. GetProjectYear turns the initiative and report start dates into a
 * one-based project year. The static lookups pick one answer or note out of already loaded lists
 * and return an empty string when none matches.
 */
using COPOSWeb.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace COPOSWeb.Repository
{

	public partial class M3CommunityLevelInitiative
	{

		/// <summary>
		/// Starting each collection empty lets a new instance be added to or enumerated without
		/// null checks.
		/// </summary>
		public M3CommunityLevelInitiative()
		{
			M3CommunityDetails = new HashSet<M3CommunityDetail>();
			M3CommunityDomains = new HashSet<M3CommunityDomain>();
			M3CommunityGeneralComments = new HashSet<M3CommunityGeneralComment>();
			M3CommunityIndicatorAnswers = new HashSet<M3CommunityIndicatorAnswer>();
			M3CommunityIndicatorNotes = new HashSet<M3CommunityIndicatorNote>();
			M3CommunityIndicators = new HashSet<M3CommunityIndicator>();
			M3CommunityPartners = new HashSet<M3CommunityPartner>();
			M3CommunityReportModifieds = new HashSet<M3CommunityReportModified>();
			M3CommunityStrategies = new HashSet<M3CommunityStrategy>();
		}

		public int Id { get; set; }

		public string InitiativeName { get; set; }

		public int? AgencyId { get; set; }

		public DateTime? StartDate { get; set; }

		public int? Disposed { get; set; }

		public int? CreatedById { get; set; }

		public int? OverridesInitiativeId { get; set; }

		public bool? IsOverrideInitiative { get; set; }

		public virtual Agency Agency { get; set; }

		public virtual User CreatedBy { get; set; }

		public virtual ICollection<M3CommunityDetail> M3CommunityDetails { get; set; }

		public virtual ICollection<M3CommunityDomain> M3CommunityDomains { get; set; }

		public virtual ICollection<M3CommunityGeneralComment> M3CommunityGeneralComments { get; set; }

		public virtual ICollection<M3CommunityIndicatorAnswer> M3CommunityIndicatorAnswers { get; set; }

		public virtual ICollection<M3CommunityIndicatorNote> M3CommunityIndicatorNotes { get; set; }

		public virtual ICollection<M3CommunityIndicator> M3CommunityIndicators { get; set; }

		public virtual ICollection<M3CommunityPartner> M3CommunityPartners { get; set; }

		public virtual ICollection<M3CommunityReportModified> M3CommunityReportModifieds { get; set; }

		public virtual ICollection<M3CommunityStrategy> M3CommunityStrategies { get; set; }
		public int GetProjectYear(Report report)
		{
			return GetProjectYear(report, StartDate);
		}
		/// <summary>
		/// Counts years inclusively: a report starting in year Y+2 for an initiative started in
		/// year Y gives 2 + 1 = 3. A null or MinValue date on either side returns 0 instead.
		/// </summary>
		public static int GetProjectYear(Report report, DateTime? initiativeStartDate)
		{
			if (initiativeStartDate is null || initiativeStartDate == DateTime.MinValue ||
			    report.StartDate is null || report.StartDate == DateTime.MinValue)
			{
				return 0;
			}

			// Only the Year parts are compared, so months are ignored. A report year before the
			// start year gives 0 or less.
			return report.StartDate!.Value.Year - initiativeStartDate.Value.Year + 1;
		}

		/// <summary>
		/// SingleOrDefault throws if two answers share the same indicator and answer type. Unlike
		/// GetInitiativeNote, a matched answer whose Answer is null is returned as null.
		/// </summary>
		public static string GetInitiativeAnswer(List<M3CommunityIndicatorAnswer> answers, int indicatorID, InitiativeAnswerType answerType)
		{
			var answer = answers.SingleOrDefault(a => a.IndicatorId == indicatorID && a.AnswerTypeId == (int) answerType);

			if (answer == null)
			{
				return "";
			}
			
			return answer.Answer;	
		}
		/// <summary>
		/// Matches on IndicatorId alone, so two notes for one indicator in the list make
		/// SingleOrDefault throw.
		/// </summary>
		public static string GetInitiativeNote(List<M3CommunityIndicatorNote> notes, int indicatorId)
		{
			var note = notes.SingleOrDefault(n => n.IndicatorId == indicatorId);
			
			if (note == null)
			{
				return "";
			}

			return note.NoteText == null ? "" : note.NoteText;
		}

	}
}

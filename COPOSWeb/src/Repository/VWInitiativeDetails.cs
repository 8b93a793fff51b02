/*
 * Flat read shape for one initiative, holding its own fields beside those of its report,
 * community, duration, partnership type, progress and status. Each of those related values appears
 * as an id next to its display text. Nearly every member is nullable, so a consumer must expect a
 * row whose related fields are all absent. The constructor takes a COPOSWebContext and keeps it in
 * a private field.
 */
namespace COPOSWeb.Repository
{
    public class VWInitiativeDetails
    {
        private readonly COPOSWebContext _context;

        public VWInitiativeDetails(COPOSWebContext context)
        {
            _context = context;
        }

        public int Id { get; set; }
        public string? InitiativeName { get; set; }
        public int AgencyId { get; set; }
        public DateTime? StartDate { get; set; }
        /// <summary>
        /// Disposed is an int? rather than a bool?, like IsOtherCommunity and ReportValid further
        /// down, so tests on these members must compare numbers.
        /// </summary>
        public int? Disposed { get; set; }
        public int? CreatedById { get; set; }
        /// <summary>
        /// OverridesInitiativeId and IsOverrideInitiative together link this initiative to another
        /// one. Both are nullable, so an initiative without that link can leave them unset.
        /// </summary>
        public int? OverridesInitiativeId { get; set; }
        public bool? IsOverrideInitiative { get; set; }
        public int ReportId { get; set; }
        public bool? IncludesCsbgFunds { get; set; }
        public bool? IncludesCaresFunds { get; set; }
        public bool? IncludesDisasterSupplementalFunds { get; set; }
        public int? CommunityId { get; set; }
        public string? CommunityName { get; set; }
        /// <summary>
        /// IsOtherCommunity is an int? and sits beside CommunityOtherText, which holds the free
        /// text for the community.
        /// </summary>
        public int? IsOtherCommunity { get; set; }
        public string? CommunityOtherText { get; set; }
        /// <summary>
        /// The Details- members and the Report- members each carry their own last-modified user id
        /// and timestamp, so the two parts are tracked separately.
        /// </summary>
        public bool? DetailsComplete { get; set; }
        public DateTime? DetailsLastModified { get; set; }
        public int? DetailsLastModifiedByUserId { get; set; }
        public int? DurationId { get; set; }
        public string? DurationText { get; set; }
        public string? DurationNarrative { get; set; }
        public string? Goal { get; set; }
        public string? Impact { get; set; }
        public string? Lesson { get; set; }
        public bool? NonReportable { get; set; }
        public int? PartnershipTypeId { get; set; }
        public string? PartnershipTypeText { get; set; }
        public string? PartnerNarrative { get; set; }
        public string? Problem { get; set; }
        public int? ProgressId { get; set; }
        public string? ProgressText { get; set; }
        public int? ReportValid { get; set; }
        public int? ReportLastModifiedByUserId { get; set; }
        public DateTime? ReportLastModifiedOn { get; set; }
        public int? StatusId { get; set; }
        public string? StatusText { get; set; }
    }
}
